/*
 * Builds the XAML-declared content of a compiled ContentView through InitializeComponent in its
 * constructor, adding no further logic of its own.
 */
using CalbeNex.Models;
using CalbeNex.ViewModels;
using CalbeNex.CoreServices;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyInfoPage : ContentView
    {
        public EmergencyInfoPage()
        {
            InitializeComponent();
        }
    }
}
