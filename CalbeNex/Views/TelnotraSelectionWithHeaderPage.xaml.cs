/*
 * Code-behind for a Xamarin.Forms content page whose constructor only builds the page from its
 * XAML.
 */
using Xamarin.CommunityToolkit.Effects;
using CalbeNex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.CommunityToolkit.Behaviors;

namespace CalbeNex.Views
{
    public partial class TelnotraSelectionWithHeaderPage : ContentPage
    {
        public TelnotraSelectionWithHeaderPage()
        {
            // Must run before any code touches elements named in the XAML, because this call
            // creates them.
            InitializeComponent();
        }

    }
}
