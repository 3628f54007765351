/*
 * A XAML page that, each time it appears, pads its content by the iOS safe-area insets on every
 * side except the bottom.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentHelper : ContentPage {
        public AttachmentHelper() {
            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            var safeAreaInsets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
            // Thickness is a struct, so this edits a local copy that is then applied as padding.
            safeAreaInsets.Bottom = 0;
            Padding = safeAreaInsets;
        }
    }
}
