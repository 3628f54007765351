/*
 * Loads a compiled XAML page based on BaseDetailPage and, on tablets only, resets the logo's
 * margin.
 */
using CalbeNex.ContentViews;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAChallangePage : BaseDetailPage
    {
        public MFAChallangePage()
        {
            InitializeComponent();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // This replaces any margin set in XAML with a single 10-unit bottom gap.
                magnetLogo.Margin = new Thickness(0, 0, 0, 10);
            }
        }
    }
}
