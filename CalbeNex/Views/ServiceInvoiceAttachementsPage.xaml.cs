/*
 * Code-behind for a XAML content view that only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceInvoiceAttachementsPage : ContentView
    {
        public ServiceInvoiceAttachementsPage()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
