/*
 * Loads a XAML page and pushes its logo lower on phones.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFASuccessPage : CalbeNex.ContentViews.BaseDetailPage
    {
        public MFASuccessPage()
        {
            InitializeComponent();
            // Needs InitializeComponent first; phones get 70 top margin, other idioms 0, and both
            // keep 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 70, 0, 10): new Thickness(0, 0, 0, 10);
        }
    }
}
