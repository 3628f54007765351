/*
 * Reusable ContentView whose content comes entirely from its compiled XAML markup.
 */
using CalbeNex.Utilities.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowTimesheetAdjustmentPage : ContentView
    {
        public SowTimesheetAdjustmentPage()
        {
            // Builds the XAML-declared child elements; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
