/*
 * A ContentView whose layout comes from XAML compiled at build time; the code adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequisitionPricePage : ContentView
    {
        public RequisitionPricePage()
        {
            // Builds the XAML-declared elements, so named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
