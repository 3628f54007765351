using CalbeNex.ContentViews;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Models.Models.Request;
using CalbeNex.Models.ViewModels;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementAttachmentsPage : ContentView
    {
    }
}
