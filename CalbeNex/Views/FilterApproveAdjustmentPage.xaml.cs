/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML at build time; it adds
 * no behaviour.
 */
using Newtonsoft.Json;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveAdjustmentPage : ContentPage
    {
        public FilterApproveAdjustmentPage()
        {
            // Builds the XAML-defined controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
