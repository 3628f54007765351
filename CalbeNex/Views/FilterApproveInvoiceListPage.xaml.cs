/*
 * Xamarin.Forms page whose whole layout comes from its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterApproveInvoiceListPage : ContentPage
    {
        public FilterApproveInvoiceListPage()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
