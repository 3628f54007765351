// Stands in for Xamarin.CommunityToolkit's popup navigation extensions: hands the popup to the
// host through StandInHost.PopupShown.
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, BasePopup popup) => StandInHost.PopupShown?.Invoke(popup);
    }
}
