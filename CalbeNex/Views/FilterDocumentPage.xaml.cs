/*
 * Xamarin.Forms page whose constructor only builds the layout declared in its XAML.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterDocumentPage : ContentPage
    {
        public FilterDocumentPage()
        {
            InitializeComponent();
        }
    }
}
