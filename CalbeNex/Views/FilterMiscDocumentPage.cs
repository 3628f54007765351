/*
 * Code-behind for a Xamarin.Forms page whose content comes from paired XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterMiscDocumentPage : ContentPage
    {
        public FilterMiscDocumentPage()
        {
            // Builds the XAML-declared controls, so code using them must run after this.
            InitializeComponent();
        }
    }
}
