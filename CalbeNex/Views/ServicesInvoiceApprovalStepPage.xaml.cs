/*
 * Code-behind for an embeddable Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ServicesInvoiceApprovalStepPage : ContentView
    {
        public ServicesInvoiceApprovalStepPage()
        {
            // Builds the XAML-declared elements; without it the view stays empty.
            InitializeComponent();
        }
    }
}
