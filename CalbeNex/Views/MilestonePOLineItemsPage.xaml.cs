/*
 * Code-behind for a reusable Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class MilestonePOLineItemsPage : ContentView
    {
        public MilestonePOLineItemsPage()
        {
            // Creates the XAML-declared controls, so they exist before any code uses them.
            InitializeComponent();
        }
    }
}
