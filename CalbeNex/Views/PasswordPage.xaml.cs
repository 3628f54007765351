/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordPage : ContentView
    {
        public PasswordPage()
        {
            // Builds the controls declared in XAML; named elements are unset before this runs.
            InitializeComponent();
        }
    }
}
