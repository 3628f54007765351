/*
 * Request whose only added field is a ClientID, beyond what RequestBase supplies.
 */
namespace CalbeNex.Models
{
    public class RequisitionDeclineReasonsRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
