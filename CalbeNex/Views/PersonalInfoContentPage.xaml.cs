/*
 * Code-behind for a Xamarin.Forms ContentView whose only logic is loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    public partial class PersonalInfoContentPage : ContentView
    {
        public PersonalInfoContentPage()
        {
            // Builds the XAML-declared controls.
            InitializeComponent();
        }
    }
}
