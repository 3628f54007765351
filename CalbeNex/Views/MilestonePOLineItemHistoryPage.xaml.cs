/*
 * Code-behind for a Xamarin.Forms ContentView, whose constructor loads its XAML layout through
 * InitializeComponent.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class MilestonePOLineItemHistoryPage : ContentView
    {
        public MilestonePOLineItemHistoryPage()
        {
            InitializeComponent();
        }
    }
}
