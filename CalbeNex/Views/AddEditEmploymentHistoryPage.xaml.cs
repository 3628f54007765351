/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditEmploymentHistoryPage : ContentPage
    {
        public AddEditEmploymentHistoryPage()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
