/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class EngagementAttachmentPNPage : ContentPage
    {
        public EngagementAttachmentPNPage()
        {
            InitializeComponent();
        }
    }
}
