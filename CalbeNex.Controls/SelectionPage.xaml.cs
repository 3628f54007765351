/*
 * Xamarin.Forms page whose interface comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Utilities.Behaviors;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionPage : ContentPage
    {
        public SelectionPage()
        {
            // Builds the XAML-defined elements; must run before any named element is used.
            InitializeComponent();
        }
    }
}
