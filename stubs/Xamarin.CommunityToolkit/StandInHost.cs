// Stand-in hand-off point to the host (stubs/AndroidHost): the Xamarin.CommunityToolkit stand-in
// hands popups to whatever host sets these delegates. Not part of the real toolkit.
using System;
using Xamarin.CommunityToolkit.UI.Views;

namespace Xamarin.CommunityToolkit
{
    public static class StandInHost
    {
        /// <summary>Called by Navigation.ShowPopup with the popup to show.</summary>
        public static Action<BasePopup> PopupShown;

        /// <summary>Called by Popup.Dismiss once the popup has closed.</summary>
        public static Action<BasePopup> PopupDismissed;
    }
}
