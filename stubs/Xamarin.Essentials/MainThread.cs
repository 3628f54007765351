// Stands in for Xamarin.Essentials' MainThread: asks Xamarin.Forms' Device whether this is the
// main thread.
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;
    }
}
