/*
 * Request and response for pointing one engagement at a vendor contact; the response returns only
 * a success flag.
 */
namespace CalbeNex.Models
{
    public class UpdateEngagementVendorContactIDRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int VendorContactID { get; set; }
    }

    public class UpdateEngagementVendorContactIDResponse : ResponseBase
    {
        public bool IsSuccessfulUpdate { get; set; }
    }

}
