/*
 * Code-behind for a content page whose controls and layout come entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonSelectionPage : ContentPage
    {
        public CommonSelectionPage()
        {
            // Builds the XAML-declared element tree; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
