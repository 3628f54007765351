/*
 * Backs a Xamarin.Forms page whose content is declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class ApproveRebatePage : ContentPage
    {
        public ApproveRebatePage()
        {
            // Builds the page from its XAML markup.
            InitializeComponent();
        }
    }
}
