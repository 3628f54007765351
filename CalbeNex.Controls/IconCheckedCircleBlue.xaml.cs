/*
 * Code-behind for a ContentView whose visuals come entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconCheckedCircleBlue : ContentView
    {
        public IconCheckedCircleBlue()
        {
            InitializeComponent();
        }
    }
}
