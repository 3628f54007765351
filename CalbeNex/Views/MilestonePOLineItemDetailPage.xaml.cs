/*
 * Code-behind for a page whose constructor only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CalbeNex.Views {
    public partial class MilestonePOLineItemDetailPage : ContentPage {
        public MilestonePOLineItemDetailPage() {
            // Builds the XAML-declared elements, so it must run before they are used.
            InitializeComponent();
        }
    }
}
