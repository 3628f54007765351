/*
 * Android renderer for every Xamarin.Forms Editor that removes the native background by making it
 * transparent and draws placeholder hint text in white, so editors take on the look of whatever
 * lies behind them.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CalbeNex;
using CalbeNex.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Resource;

[assembly: ExportRenderer(typeof(Editor), typeof(StandardEditorRenderer))]

namespace CalbeNex.Droid.Renderer
{
    public class StandardEditorRenderer : EditorRenderer
    {
        public StandardEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            Control?.SetBackgroundColor(global::Android.Graphics.Color.Transparent);

            if (Control != null)
            {
                // Rgb(255, 255, 255) is white, so hints stay readable only on a dark background.
                Control.SetHintTextColor(Android.Graphics.Color.Rgb(255, 255, 255));
            }
        }
    }
}
