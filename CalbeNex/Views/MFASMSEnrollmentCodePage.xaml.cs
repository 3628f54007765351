/*
 * Builds the page's XAML layout, then sets the logo's margin by device type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFASMSEnrollmentCodePage : ContentViews.BaseDetailPage
    {
        public MFASMSEnrollmentCodePage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates magnetLogo; phones get 80 units of top
            // spacing, other devices none, and every device gets 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 80, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
