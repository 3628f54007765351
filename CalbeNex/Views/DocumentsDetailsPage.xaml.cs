/*
 * Xamarin.Forms page whose content is defined in its XAML.
 */
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class DocumentsDetailsPage : Xamarin.Forms.ContentPage
    {
        public DocumentsDetailsPage()
        {
            // Loads the XAML-declared controls into this page.
            InitializeComponent();
        }
    }
}
