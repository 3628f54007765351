/*
 * Code-behind for a XAML-defined ContentView, a block of layout placed inside a page rather than
 * navigated to as one.
 */
using CalbeNex.ContentViews;
using CalbeNex.Utilities.Enums;
using CalbeNex.Utilities.Extensions;
using CalbeNex.Models;
using Plugin.DeviceInfo;
using Plugin.Fingerprint.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MileStoneCustomFieldsPage : ContentView
    {
        public MileStoneCustomFieldsPage()
        {
            // Builds the view's controls from its compiled markup; it has no other setup.
            InitializeComponent();
        }
    }
}
