/*
 * Code-behind for a Xamarin.Forms page defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationPage : ContentPage
    {
        public InformationPage()
        {
            // Creates the XAML-defined controls.
            InitializeComponent();
        }
    }
}
