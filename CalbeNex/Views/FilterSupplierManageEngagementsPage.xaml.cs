/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its build-compiled XAML
 * markup.
 */
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterSupplierManageEngagementsPage : ContentPage
    {
        public FilterSupplierManageEngagementsPage()
        {
            // Builds the XAML-declared controls, so it must run before any of them are touched.
            InitializeComponent();
        }
    }
}
