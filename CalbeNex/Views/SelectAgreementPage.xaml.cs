/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in its compiled XAML.
 */
using CalbeNex.Views;
using CalbeNex.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectAgreementPage : ContentPage
    {
        public SelectAgreementPage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent ();
        }
    }
}
