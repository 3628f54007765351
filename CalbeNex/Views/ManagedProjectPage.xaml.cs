/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class ManagedProjectPage : ContentView
    {
        public ManagedProjectPage()
        {
            InitializeComponent();
        }
    }
}
