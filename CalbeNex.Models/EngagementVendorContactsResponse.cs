/*
 * Holds the vendor contact choices for an engagement, and the request that changes the chosen
 * contact by vendor contact, vendor and requisition type ids.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EngagementVendorContactsResponse : ResponseBase
    {
        public List<ContactLightResponse> VendorContactsList { get; set; }
        public String SelectedValue { get; set; }
        public String AssistanceEmail { get; set; }
    }

    public class EngagementUpdateVendorContactsRequest : RequestBase
    {
        public int VendorContactID { get; set; }
        public int VendorID { get; set; }
        public int RequisitionTypeID { get; set; }
    }
}
