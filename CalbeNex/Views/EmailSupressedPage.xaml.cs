/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class EmailSupressedPage : ContentPage
    {
        public EmailSupressedPage()
        {
            // Without this call, the page shows none of its XAML controls.
            InitializeComponent();
        }
    }
}
