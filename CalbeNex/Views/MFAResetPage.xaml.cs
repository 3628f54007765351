/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAResetPage : ContentView
    {
        public MFAResetPage()
        {
            // Builds the XAML-declared controls into this view.
            InitializeComponent();
        }
    }
}
