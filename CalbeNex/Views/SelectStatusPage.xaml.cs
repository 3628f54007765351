/*
 * Code-behind for a Xamarin.Forms page whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectStatusPage : ContentPage
    {
        public SelectStatusPage()
        {
            // Builds the XAML-declared controls; must run before they are used.
            InitializeComponent(); 
        }
    }
}
