/*
 * Code-behind for a Xamarin.Forms page that sets the logo margin by device idiom once, then pads
 * the page with the iOS safe-area insets each time it appears.
 */
using CalbeNex.ContentViews;
using CalbeNex.Models;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLoginTypePage : ContentPage {

        public SelectLoginTypePage() {
            InitializeComponent();
            // Phones get 70 units above the logo; other idioms get none.
            this.magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 70, 0, 10) : new Thickness(0, 0, 0, 10);
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            Thickness safeArea = this.On<iOS>().SafeAreaInsets();
            // With a zero bottom inset, content reaches the screen's bottom edge.
            safeArea.Bottom = 0;
            this.Padding = safeArea;
        }

    }
}
