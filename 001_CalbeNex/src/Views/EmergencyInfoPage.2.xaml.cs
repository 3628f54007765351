using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ViewModels;
using CalbeNex.CoreServices;
using Xamarin.CommunityToolkit.Behaviors;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : ContentView
    {
        public EmergencyInfoPage()
        {
            // Loads the XAML layout; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
