/*
 * Android renderer for every Xamarin.Forms DatePicker that sets the native control's text locale,
 * and the process-wide Java default locale, from the current thread culture. After setup it calls
 * Dispose(false), which runs the override and forces a garbage collection.
 */
using Android.Content;
using Java.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System;
using System.ComponentModel;
using CalbeNex.Droid.Renderer;
using System.Threading;

[assembly: ExportRenderer(typeof(DatePicker), typeof(CustomeDatePickerRenderer))]
namespace CalbeNex.Droid.Renderer
{
    public class CustomeDatePickerRenderer : DatePickerRenderer
    {
        public CustomeDatePickerRenderer(Context context):base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The .NET culture name is turned into Java's underscore style, so "en-US" becomes
                // "en_US".
                var loc = new Locale(Thread.CurrentThread.CurrentCulture.Name.ToString().Replace("-", "_"));

                Control.TextLocale = loc;
                // Locale.Default is global, so this changes the default locale for all Java code
                // in the process, not just this picker.
                Locale.Default = new Locale(Thread.CurrentThread.CurrentCulture.Name.ToString().Replace("-", "_"));
               
                Dispose(false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            GC.Collect();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
