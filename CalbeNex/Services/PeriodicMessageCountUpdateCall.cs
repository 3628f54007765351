using System;
using System.Threading.Tasks;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Matcha.BackgroundService;
using Xamarin.Forms;

namespace CalbeNex.Services
{
    /// <summary>
    /// The message center's background refresh: every RefreshBubbleDuration seconds it asks for
    /// the unread in-app message count and keeps it (and the vendor details) in the session's
    /// InAppMessage details.
    /// </summary>
    public class PeriodicMessageCountUpdateCall : IPeriodicTask
    {
        public PeriodicMessageCountUpdateCall(int seconds)
        {
            Interval = TimeSpan.FromSeconds(seconds);
        }

        public TimeSpan Interval { get; set; }

        public async Task<bool> StartJob()
        {
            var inAppMessage = App.UserSession?.CurrentUserInfo?.InAppMessage;
            if (inAppMessage == null)
            {
                return false;
            }
            var request = new RefreshBubbleCountInAppMessageRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                VendorDetails = inAppMessage.VendorDetails
            };
            await DependencyService.Get<IServiceCaller>().CallHostService<RefreshBubbleCountInAppMessageRequest, RefreshBubbleCountInAppMessageResponse>(request, HostServices.REFRESH_BUBBLECOUNT_IN_APP_MESSAGE_REQUEST, response =>
            {
                if (response != null && response.ResultSuccess)
                {
                    inAppMessage.UnreadMessageCount = response.UnreadMessageCount;
                    inAppMessage.VendorDetails = response.VendorDetails ?? inAppMessage.VendorDetails;
                }
            });
            return true;
        }
    }
}
