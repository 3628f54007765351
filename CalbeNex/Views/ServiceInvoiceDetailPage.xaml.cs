/*
 * Code-behind for a Xamarin.Forms page whose constructor builds the layout declared in XAML.
 */
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    public partial class ServiceInvoiceDetailPage : ContentPage
    {
        public ServiceInvoiceDetailPage()
        {
            // Named XAML elements are unavailable until this call returns.
            InitializeComponent();
        }
    }
}
