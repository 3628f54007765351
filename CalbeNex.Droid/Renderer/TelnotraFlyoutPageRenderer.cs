using Android.Content;
using CalbeNex;
using CalbeNex.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(TelnotraFlyoutPage), typeof(TelnotraFlyoutPageRenderer))]

namespace CalbeNex.Droid.Renderer
{
    /// <summary>
    /// Registered for TelnotraFlyoutPage and keeps the base flyout behaviour unchanged.
    /// </summary>
    public class TelnotraFlyoutPageRenderer : FlyoutPageRenderer
    {
        public TelnotraFlyoutPageRenderer(Context context) : base(context)
        {
        }
    }
}
