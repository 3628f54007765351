using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Message-center settings of the signed-in user with the unread count per agreement.
    /// </summary>
    public class InAppMessageDetails
    {
        public bool ShowMessageCenter { get; set; }
        public bool IsEnableMessageCenterRefresh { get; set; }
        /// <summary>
        /// Seconds between two unread-count refreshes.
        /// </summary>
        public int RefreshBubbleDuration { get; set; }
        public int UnreadMessageCount { get; set; }
        public List<VendorDetailsForInApp> VendorDetails { get; set; }
    }
}
