/*
 * Code-behind for a content view, not a full page; its constructor only builds the layout declared
 * in its XAML, compiled at build time.
 */
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementTrackCodePage : ContentView
    {
        public EngagementTrackCodePage ()
		{
			// Loads the XAML-defined elements; without this call the view stays empty and its
			// named elements are unset.
			InitializeComponent ();
		}
    }
}
