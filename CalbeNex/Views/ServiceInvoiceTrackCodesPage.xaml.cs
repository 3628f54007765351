/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceInvoiceTrackCodesPage : ContentPage {

        public ServiceInvoiceTrackCodesPage() {
            // Loads the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
