/*
 * Code-behind for a Xamarin.Forms page whose controls come entirely from its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditInterviewPage : ContentPage
    {
        public AddEditInterviewPage()
        {
            // Builds the controls declared in the paired XAML; without it the page shows nothing.
            InitializeComponent();
        }
    }
}
