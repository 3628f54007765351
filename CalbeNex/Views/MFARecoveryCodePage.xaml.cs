/*
 * Builds the page from its compiled XAML, then sets the logo's margin according to the device
 * type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFARecoveryCodePage : ContentViews.BaseDetailPage
    {
        public MFARecoveryCodePage()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which assigns magnetLogo. Tablets get 80 units
            // above the logo and other devices none; both get 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 80, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
