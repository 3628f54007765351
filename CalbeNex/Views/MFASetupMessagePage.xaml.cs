/*
 * Code-behind for a XAML detail page that loads its layout, then sets the logo's spacing by device
 * type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFASetupMessagePage : CalbeNex.ContentViews.BaseDetailPage
    {
        public MFASetupMessagePage()
        {
            InitializeComponent();
            // Phones get 80 units of space above the logo and other idioms get none, while every
            // idiom keeps 10 below.
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 80, 0, 10) : new Thickness(0, 0, 0, 10);
        }

    }
}
