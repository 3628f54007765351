using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class FilterViewInvoiceListPage : ContentPage
    {
        public FilterViewInvoiceListPage()
        {
            // Builds the XAML-declared view; named elements stay null until it runs.
            InitializeComponent();
        }
    }
}
