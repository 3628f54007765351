/*
 * Code-behind for a ContentView whose constructor only loads its XAML markup and adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public partial class IconMainMenuBubble_GreenReverse : ContentView
    {
        public IconMainMenuBubble_GreenReverse()
        {
            InitializeComponent();
            
        }
    }
}
