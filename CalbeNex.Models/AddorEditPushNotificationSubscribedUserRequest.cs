/*
 * Request body that records a device's push-notification subscription state with its token, ID, OS
 * and app version.
 */
namespace CalbeNex.Models
{
    public class AddorEditPushNotificationSubscribedUserRequest : RequestBase
    {
        public string DeviceToken { get; set; }

        public string DeviceID { get; set; }

        public string DeviceOS { get; set; }

        public bool IsSubscribed { get; set; }

        public string AppVersion { get; set; }
    }
}
