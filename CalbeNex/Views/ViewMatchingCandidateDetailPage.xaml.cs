/*
 * Code-behind for a Xamarin.Forms page whose only logic is building its layout from the matching
 * XAML when constructed.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using CalbeNex.Utilities.Extensions;
using CalbeNex.ContentViews;
using CalbeNex.Controls;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace CalbeNex.Views
{
    public partial class ViewMatchingCandidateDetailPage : ContentPage
    {
        public ViewMatchingCandidateDetailPage()
        {
            // Controls declared in the XAML are unset until this generated call runs, so any added
            // setup must follow it.
            InitializeComponent();
        }
    }
}
