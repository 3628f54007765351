using Xamarin.Forms;
using CalbeNex.Utilities.Behaviors;

namespace CalbeNex.Views
{
    public partial class ApproveManagersPage : ContentPage
    {
        public ApproveManagersPage()
        {
            // Loads the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
