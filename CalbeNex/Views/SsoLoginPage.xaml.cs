/*
 * Loads the page's markup, then spaces the logo by device type.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class SsoLoginPage
    {
        public SsoLoginPage()
        {
            // This must run first so that magnetLogo exists before its margin is set.
            InitializeComponent();
            magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 90, 0, 10) : new Thickness(0, 0, 0, 10);
        }
    }
}
