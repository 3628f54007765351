using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationPage : ContentPage
    {
        public InformationPage()
        {
            // Builds the controls declared in XAML; named control fields stay null until then.
            InitializeComponent();
        }
    }
}
