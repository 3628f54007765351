/*
 * Code-behind for a XAML-defined page that adds no behaviour of its own beyond building the view
 * its markup declares.
 */
using CalbeNex.ContentViews;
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
    public partial class MileStoneAddEditLineItemPage : ContentPage
    {
        public MileStoneAddEditLineItemPage()
        {
            // Creates the controls declared in the paired markup, which is compiled at build time.
            InitializeComponent();            
        }
    }
}
