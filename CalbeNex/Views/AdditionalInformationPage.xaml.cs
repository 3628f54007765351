/*
 * Code-behind for a content view whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdditionalInformationPage : ContentView
    {
        public AdditionalInformationPage()
        {
            // Builds the XAML-declared child views; named elements are null before this call.
            InitializeComponent();
        }
    }
}
