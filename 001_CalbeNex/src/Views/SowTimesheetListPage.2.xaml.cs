using CalbeNex.CoreServices.Resx;
using CalbeNex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeNex.Common.Enums.AppEnums;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SowTimesheetListPage : ContentView
    {
    }
}
