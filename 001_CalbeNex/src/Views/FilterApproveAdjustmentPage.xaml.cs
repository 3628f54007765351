using Newtonsoft.Json;
using CalbeNex.Bindings.DataBindings;
using CalbeNex.Bindings.DataBindings;
using CalbeNex.CoreServices.SmartCore.Models;
using CalbeNex.CoreServices.SmartCore.Services;
using CalbeNex.Models;
using CalbeNex.Models.Adjustments;
using CalbeNex.Models.Requests;
using CalbeNex.Resources;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Credentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterApproveAdjustmentPage : ContentPage
    {
        public FilterApproveAdjustmentPage()
        {
            // Builds the controls from the page's XAML; named elements stay null until this runs,
            // so keep it first.
            InitializeComponent();
        }
    }
}
