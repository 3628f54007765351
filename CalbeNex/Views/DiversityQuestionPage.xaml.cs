/*
 * Code-behind for a full Xamarin.Forms page whose content is declared entirely in its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class DiversityQuestionPage : ContentPage
    {
        public DiversityQuestionPage()
        {
            // Builds the XAML-declared controls.
            InitializeComponent();
        }
    }
}
