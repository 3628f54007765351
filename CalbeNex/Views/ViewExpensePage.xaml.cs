/*
 * Code-behind for a page compiled from XAML that adds no behavior beyond loading its markup.
 */
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewExpensePage : ContentPage
    {
        public ViewExpensePage()
        {
            // Builds the controls declared in the XAML; without it the page shows nothing.
            InitializeComponent();
        }

    }
}
