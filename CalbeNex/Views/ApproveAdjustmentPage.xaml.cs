/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApproveAdjustmentPage : ContentPage
    {
        public ApproveAdjustmentPage()
        {
            // Builds the XAML layout; named controls stay null until this runs.
            InitializeComponent();

        }
    }
}
