/*
 * Code-behind for a Xamarin.Forms page; the constructor only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ApproveInvoiceListPage : ContentPage
    {
        public ApproveInvoiceListPage()
        {
            InitializeComponent();
        }
    }
}
