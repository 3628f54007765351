/*
 * Request whose only added field is a single integer ContactID.
 */
namespace CalbeNex.Models
{
    public class GetVendorContactsByContactIDRequest : RequestBase
    {
        public int ContactID { get; set; }
    }
}
