/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML; the constructor only
 * loads that layout.
 */
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewSupplierPayHistoryPage : ContentPage
    {
        public ViewSupplierPayHistoryPage()
        {
            // Builds the controls declared in the XAML; without this call the page would show
            // nothing.
            InitializeComponent();
        }
    }
}
