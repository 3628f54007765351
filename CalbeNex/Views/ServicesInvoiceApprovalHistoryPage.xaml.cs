/*
 * Code-behind for a ContentView whose XAML layout is compiled ahead of time; it adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesInvoiceApprovalHistoryPage : ContentView
    {
        public ServicesInvoiceApprovalHistoryPage()
        {
            // Builds the XAML-defined content; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
