/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewServiceInvoicePage : ContentPage
    {
        public ViewServiceInvoicePage()
        {
            // Builds the controls declared in XAML, so code using them must come after.
            InitializeComponent();
        }
    }
}
