/*
 * Code-behind for a Xamarin.Forms page built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditLicenseCertificationPage : ContentPage
    {
        public AddEditLicenseCertificationPage()
        {
            // Creates the XAML-declared controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
