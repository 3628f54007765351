using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : ContentView
    {
        public EmergencyInfoPage()
        {
            // Builds the XAML-declared layout; named child elements stay null until this runs.
            InitializeComponent();
        }
    }
}
