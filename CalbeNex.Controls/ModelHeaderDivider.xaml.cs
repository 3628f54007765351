/*
 * Code-behind for a ContentView whose content is defined wholly in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public partial class ModelHeaderDivider : ContentView
    {
        public ModelHeaderDivider()
        {
            InitializeComponent();
        }
    }
}
