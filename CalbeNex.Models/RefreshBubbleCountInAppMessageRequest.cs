/*
 * Sends a VendorDetailsForInApp list to refresh bubble counts. The constructor starts that list
 * empty.
 */
using System.Collections.Generic;


namespace CalbeNex.Models
{
    public class RefreshBubbleCountInAppMessageRequest : RequestBase
    {
        public List<VendorDetailsForInApp> VendorDetails { get; set; }
        public RefreshBubbleCountInAppMessageRequest()
        {
            VendorDetails = new List<VendorDetailsForInApp>();
        }
    }
}
