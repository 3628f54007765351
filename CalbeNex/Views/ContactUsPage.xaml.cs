/*
 * Code-behind for a content page whose constructor does no more than load its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public ContactUsPage()
        {
            // Creates the controls declared in the page's compiled XAML.
            InitializeComponent();
        }
    }
}
