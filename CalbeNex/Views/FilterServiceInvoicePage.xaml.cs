/*
 * Partial Xamarin.Forms page whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterServiceInvoicePage : ContentPage
    {
        public FilterServiceInvoicePage()
        {
            // XAML-named elements are only created once this call has run.
            InitializeComponent();
        }
    }
}
