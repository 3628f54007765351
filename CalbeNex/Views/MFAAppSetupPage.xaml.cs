/*
 * Builds the page from its XAML, then spaces the logo further from the top on tablets.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAAppSetupPage : BaseDetailPage
    {
        public MFAAppSetupPage() : base()
        {
            InitializeComponent();

            // Tablets get 100 units above the logo, other idioms none; both keep 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 100, 0, 10): new Thickness(0, 0, 0, 10);         
        }
    }
}
