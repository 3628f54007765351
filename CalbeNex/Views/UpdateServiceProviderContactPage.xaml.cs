/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that only builds the layout declared in its
 * markup.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateServiceProviderContactPage : ContentPage
    {
        public UpdateServiceProviderContactPage()
        {
            // Builds the page from its XAML, so any named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
