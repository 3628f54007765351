using CalbeNex.ContentViews;
using CalbeNex.ViewModels.ServiceInvoice.MSP;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveServiceInvoiceListPage : ContentPage
    {
        /// <summary>
        /// No BindingContext is set here; the creator must supply one exposing
        /// FilterApproveServiceInvoiceVM.
        /// </summary>
        public FilterApproveServiceInvoiceListPage()
        {
            InitializeComponent();
        }
    }
}
