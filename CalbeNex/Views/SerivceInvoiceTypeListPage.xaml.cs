/*
 * Code-behind for a ContentView compiled from XAML, whose constructor only builds the
 * markup-defined UI.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SerivceInvoiceTypeListPage : ContentView
    {
        public SerivceInvoiceTypeListPage()
        {
            // Loads the paired XAML; elements named in the markup stay null until this call runs.
            InitializeComponent();
        }
    }
}
