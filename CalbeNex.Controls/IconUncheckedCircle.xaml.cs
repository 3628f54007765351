/*
 * Code-behind for a ContentView whose XAML is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconUncheckedCircle : ContentView
    {
        public IconUncheckedCircle()
        {
            InitializeComponent();
        }
    }
}
