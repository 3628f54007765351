/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
using CalbeNex.Utilities.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class AdjustmentHistoryPage : ContentView
    {
        public AdjustmentHistoryPage()
        {
            // Must run first so the XAML-declared controls exist.
            InitializeComponent();
        }
    }
}
