/*
 * Returns the unread message count and a VendorDetailsForInApp list. The constructor starts the
 * list empty, so it is not null unless reassigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class RefreshBubbleCountInAppMessageResponse : ResponseBase
    {
        public int UnreadMessageCount { get; set; }
        public List<VendorDetailsForInApp> VendorDetails { get; set; }
        public RefreshBubbleCountInAppMessageResponse()
        {
            VendorDetails = new List<VendorDetailsForInApp>();
        }
    }
}
