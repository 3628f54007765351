/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML compiled at build time; it
 * adds no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities.Extensions;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPage : ContentPage
    {
        public SettingPage()
        {
            // Builds the page from its XAML; named elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
