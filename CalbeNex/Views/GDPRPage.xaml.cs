/*
 * Shows GDPR text in a web view and lets the user accept or decline through two radio buttons
 * drawn as checked and unchecked icons. The navigation handler keeps local file links in the web
 * view, except those leading to a "www" segment, and sends every other URL to the system browser.
 * Each radio change swaps the icon opacities. When a button becomes checked, it runs the view
 * model's ActionCommand with 0 for accept or 1 for decline.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class GDPRPage : ContentPage
    {

        public GDPRPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keeps the top and side iOS safe-area insets but drops the bottom one.
            var padding = On<iOS>().SafeAreaInsets();
            padding.Bottom = 0;
            Padding = padding;
        }

        void WebView_Navigating(object sender, WebNavigatingEventArgs args)
        {           
            if(args.Url.StartsWith("file://"))
            {
                var splitURL = args.Url.Split('/');
                if(splitURL[splitURL.Length-1].StartsWith("www"))
                {
                    Browser.OpenAsync(new Uri("https://" + splitURL[splitURL.Length - 1]));
                    args.Cancel = true;
                }
                // Returning without setting Cancel lets the web view load the remaining file URLs
                // itself.
                return;
            }
            // Any non-file URL opens in the system browser and is cancelled here.
            Browser.OpenAsync(new Uri(args.Url));
            args.Cancel = true;
        }

        void DeclineRadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            double opacity = 0.0;

            // The radio button stays at opacity 0 either way, so only the stacked icons show while
            // it still takes taps.
            if (e.Value)
            {
                DeclineCheckBoxChecked.Opacity = 1;
                DeclineCheckBoxUnChecked.Opacity = 0;
                DeclineRadioButton.Opacity = 0;
            }
            else
            {
                DeclineCheckBoxChecked.Opacity = 0;
                DeclineCheckBoxUnChecked.Opacity = 1;
                DeclineRadioButton.Opacity = opacity;
            }

            // Decline sends 1, accept sends 0. Only the newly checked button sends its value.
            if (e.Value && (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand != null && (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand.CanExecute(null) == true)
            {
                (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand?.Execute(1);
            }
        }

        void AckRadioButton_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            double opacity = 0.0;

            // Mirrors the decline handler for the accept row's icons.
            if (e.Value)
            {
                AckCheckBoxChecked.Opacity = 1;
                AckCheckBoxUnChecked.Opacity = 0;
                AckRadioButton.Opacity = 0;
            }
            else
            {
                AckCheckBoxChecked.Opacity = 0;
                AckCheckBoxUnChecked.Opacity = 1;
                AckRadioButton.Opacity = opacity;
            }

            // Runs only when the binding context is a GDPRPageViewModel whose command exists and
            // reports it can execute. Unchecking sends nothing.
            if (e.Value && (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand != null && (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand.CanExecute(null) == true)
            {
                (BindingContext as ViewModels.GDPRPageViewModel)?.ActionCommand?.Execute(0);
            }

        }
    }
}
