/*
 * Code-behind for a compiled XAML content page; its constructor only builds the layout declared in
 * markup.
 */
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestPage : ContentPage
    {
        public EngagementChangeRequestPage()
        {
            // Builds the XAML-declared controls; any named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
