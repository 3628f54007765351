/*
 * Xamarin.Forms content view with no logic beyond loading its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class NeedMoreInformationPage : ContentView
    {
        public NeedMoreInformationPage()
        {
            InitializeComponent();
        }
    }
}
