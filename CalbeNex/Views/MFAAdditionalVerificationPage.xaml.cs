/*
 * Builds the compiled XAML page, then sets the logo's margin by device idiom.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAAdditionalVerificationPage
    {
        public MFAAdditionalVerificationPage()
        {
            // Must run first, because it creates magnetLogo, which the next line uses.
            InitializeComponent();
            // Tablets get a top margin of 30 and other idioms 0; the bottom margin is 10 either
            // way.
            this.magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 30, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
