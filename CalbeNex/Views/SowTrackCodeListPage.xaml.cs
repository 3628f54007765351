/*
 * Xamarin.Forms content view whose constructor only builds the layout declared in its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class SowTrackCodeListPage : ContentView
    {
        public SowTrackCodeListPage()
        {
            InitializeComponent();
        }
    }
}
