/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ViewInvoiceListPage : ContentPage
    {
        public ViewInvoiceListPage()
        {
            // Creates the controls declared in the XAML before anything can use them.
            InitializeComponent();
        }
    }
}
