/*
 * Provides a callable entry point that initialises the Xamarin Community Toolkit through XCT.Init.
 */
using Android.Runtime;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
