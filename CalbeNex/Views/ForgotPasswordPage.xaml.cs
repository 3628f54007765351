/*
 * Builds a password-reset page that widens the logo's top margin on tablets and pads the page by
 * the iOS safe-area insets, except at the bottom, each time it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class ForgotPasswordPage : ContentPage
    {
        public ForgotPasswordPage()
        {
            InitializeComponent();
            // Only tablets get a 100-unit top margin; every idiom gets a 10-unit bottom margin.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 100, 0, 10) : new Thickness(0, 0, 0, 10);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Thickness insetsForPage = this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();
            // Dropping the bottom inset keeps top and side padding but lets content reach the
            // bottom edge.
            insetsForPage.Bottom = 0;
            Padding = insetsForPage;
        }
    }
}
