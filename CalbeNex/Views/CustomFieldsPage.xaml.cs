/*
 * Code-behind for a page whose layout is defined in build-compiled XAML.
 */
using CalbeNex.ContentViews;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Utilities.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomFieldsPage : ContentPage
    {

        public CustomFieldsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs, so code
            // added to the constructor belongs after it.
            InitializeComponent();
        }

    }
}
