/*
 * Code-behind for a ContentView that only loads its XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    public partial class IconCheckedCircleGreen : ContentView
    {
        public IconCheckedCircleGreen()
        {
            InitializeComponent();
        }
    }
}
