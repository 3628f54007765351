/*
 * Android renderer for every NavigationPage that replaces the default page transitions with
 * horizontal slide animations from the app's animation resources. Pushes slide the new page in
 * from the right and the old one out to the left, and pops do the reverse, so forward and back
 * motion stay mirrored.
 */
using System.ComponentModel;
using Android.Content;
using AndroidX.Fragment.App;
using CalbeNex;
using CalbeNex.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(NavigationPage), typeof(NavigationPageDrawerRenderer))]

namespace CalbeNex.Droid.Renderer
{
    public class NavigationPageDrawerRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer
    {
        /// <summary>
        /// Sets the transition length used by the base renderer to 500, for both push and pop.
        /// </summary>
        protected override int TransitionDuration { get; set; } = 500;

        public NavigationPageDrawerRenderer(Context context)
            : base(context) { }

        protected override void SetupPageTransition(FragmentTransaction transaction, bool isPush)
        {
            // Only the enter and exit animations are given; no separate pop animations are passed
            // to the transaction.
            if (isPush)
            {
                transaction.SetCustomAnimations(
                    Resource.Animation.EnterFromRight,
                    Resource.Animation.ExitToLeft
                );
            }
            else
            {
                transaction.SetCustomAnimations(
                   Resource.Animation.EnterFromLeft,
                    Resource.Animation.ExitToRight
                );
            }
        }
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
    }
}
