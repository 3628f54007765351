/*
 * Builds the page from its compiled XAML, then sets the logo's spacing by device type.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAAuthAppEnrollmentCodePage
    {
        public MFAAuthAppEnrollmentCodePage()
        {
            InitializeComponent();
            // Phones get 80 units above the logo and other idioms none; this needs magnetLogo,
            // which InitializeComponent creates.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 80, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
