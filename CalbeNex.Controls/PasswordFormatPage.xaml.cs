/*
 * A reusable content view, not a page, built from compiled XAML with no logic of its own.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordFormatPage : ContentView
    {
        public PasswordFormatPage()
        {
            // Builds the controls declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
