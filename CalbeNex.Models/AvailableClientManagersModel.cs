/*
 * Request and response carriers for a contact lookup: the request holds client, org level, search
 * text and a text list of existing contact IDs, and the response returns ContactLightResponse
 * entries as AdditionalApprovers with a separately set TotalCount.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class AvailableClientManagersRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        public string SearchText { get; set; }
        public string ExistingContactIDs { get; set; }
        public bool? IsForInformation { get; set; }
        public int ReqTypeID { get; set; }
        public bool IsTemplate { get; set; }
    }

    public class AvailableClientManagersResponse : ResponseBase
    {
        public List<ContactLightResponse> AdditionalApprovers { get; set; }
        public int TotalCount { get; set; }
    }
}
