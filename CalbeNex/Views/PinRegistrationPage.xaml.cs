/*
 * Fills two instruction labels with bold-marked step text, tightens the frame on phones, and on
 * each appearance pads the page by the iOS safe-area insets minus the bottom.
 */
using Matcha.BackgroundService;
using Plugin.Fingerprint;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinRegistrationPage : ContentPage
    {
        public PinRegistrationPage()
        {
            InitializeComponent();
            this.HtmlString_Step2.Text = "On the dossier, go to the \"<strong>Mobile</strong>\" section and click on \"<strong>Add Device</strong>\". Enter the Registration Code that is shown above.";
            this.HtmlString_Step3.Text = "After successfully adding the device, return here and click \"<strong>Continue</strong>\".";

            // Only phones change; other idioms keep the frame spacing set in XAML.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                FrameContainer.Padding = new Thickness(16, 20, 16, 32);
                FrameContainer.Margin = new Thickness(0);
            }
        }



        protected override void OnAppearing()
        {
            base.OnAppearing();
            var safeInsets = this.On<iOS>().SafeAreaInsets();
            // Zeroing the bottom inset keeps top and side clearance while letting content reach
            // the bottom edge.
            safeInsets.Bottom = 0;
            this.Padding = safeInsets;
        }
    }
}
