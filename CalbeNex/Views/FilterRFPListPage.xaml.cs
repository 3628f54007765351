/*
 * Xamarin.Forms page whose constructor builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterRFPListPage : ContentPage
    {
        public FilterRFPListPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
