/*
 * Xamarin.Forms page whose layout comes entirely from its paired XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class DocumentsListPage : ContentPage
    {
        public DocumentsListPage()
        {
            // Builds the XAML-declared controls; must run before touching them.
            InitializeComponent();
        }
    }
}
