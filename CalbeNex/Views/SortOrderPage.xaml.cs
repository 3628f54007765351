/*
 * Xamarin.Forms content page whose constructor only loads its declared layout.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class SortOrderPage : ContentPage
    {
        public SortOrderPage()
        {
            InitializeComponent();
        }
    }
}
