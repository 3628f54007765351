/*
 * Code-behind for a Xamarin.Forms ContentView whose layout is declared in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BenefitsAcknowledgdInfoPage : ContentView
    {
        public BenefitsAcknowledgdInfoPage()
        {
            InitializeComponent();
        }
    }

}
