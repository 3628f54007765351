/*
 * Page deriving from BaseDetailPage whose constructor only builds its XAML-declared interface.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class PinLoginPage : BaseDetailPage
    {
        public PinLoginPage()
        {
            InitializeComponent();         
        }
    }
}
