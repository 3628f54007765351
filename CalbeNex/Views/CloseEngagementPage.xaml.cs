/*
 * Xamarin.Forms page whose content comes from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class CloseEngagementPage : ContentPage
    {
        public CloseEngagementPage()
        {
            // Builds the XAML-defined controls, which must exist before any use.
            InitializeComponent();
        }
    }
}
