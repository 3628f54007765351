/*
 * Code-behind for a Xamarin.Forms ContentView whose layout is defined in XAML.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class RequisitionWorkLocationPage : ContentView
    {
        public RequisitionWorkLocationPage()
        {
            // Loads the XAML-declared controls into this view.
            InitializeComponent();
        }
    }
}
