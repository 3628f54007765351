/*
 * Code-behind for a XAML-defined ContentView; its constructor only loads the markup.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace CalbeNex.Views
{
    public partial class BackgroundInfoPage : ContentView
    {
        public BackgroundInfoPage()
        {
            // Builds the controls declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
