using CalbeNex.IServices;
using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// The signed-in shell (App.RootPage) shown for MainPageViewModel: the left menu
    /// (TelnotraMasterDetailPageMaster) as flyout and the dashboard as detail, in a navigation
    /// stack the menu pages are pushed on.
    /// </summary>
    public class MainPage : FlyoutPage
    {
        public MainPage()
        {
            Flyout = new TelnotraMasterDetailPageMaster { BindingContext = new TelnotraMasterDetailPageMasterViewModel() };
            Detail = new NavigationPage(DependencyService.Get<IViewLocator>().CreateAndBindPageFor(new TelnotraMasterDetailPageDetailViewModel()));
            App.RootPage = this;
        }
    }
}
