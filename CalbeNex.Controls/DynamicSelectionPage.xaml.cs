/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Sharpnado.Shades;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DynamicSelectionPage : ContentPage
    {
        public DynamicSelectionPage(bool isSearchVisible = false)
        {
            // Builds the controls declared in XAML, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
