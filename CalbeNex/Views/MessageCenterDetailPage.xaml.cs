/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class MessageCenterDetailPage : ContentPage
    {
        public MessageCenterDetailPage()
        {
            // Builds the controls declared in the paired XAML before anything uses them.
            InitializeComponent();
        }
    }
}
