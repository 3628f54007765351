// Stands in for Xamarin.CommunityToolkit's popup navigation extensions: hands the popup to the
// host through StandInHost.PopupShown.
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, BasePopup popup) => StandInHost.PopupShown?.Invoke(popup);

        /// <summary>Completes when the popup is dismissed, with the value given to Dismiss.</summary>
        public static Task<T> ShowPopupAsync<T>(this INavigation navigation, Popup<T> popup)
        {
            navigation.ShowPopup(popup);
            return popup.Result;
        }
    }
}
