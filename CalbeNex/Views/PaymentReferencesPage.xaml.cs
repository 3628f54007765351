/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentReferencesPage : ContentPage
    {
        public PaymentReferencesPage()
        {
            // Builds the XAML-defined controls; named elements are null until this call runs.
            InitializeComponent();
        }
    }
}
