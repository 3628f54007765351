/*
 * Xamarin.Forms page whose content comes only from its XAML markup.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterSowRequisitionsListPage : ContentPage
    {
        public FilterSowRequisitionsListPage()
        {
            // Builds the XAML-declared controls for this page.
            InitializeComponent();
        }
    }
}
