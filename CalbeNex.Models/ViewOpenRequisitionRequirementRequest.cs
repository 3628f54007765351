/*
 * Requests one requisition's requirement details for a client.
 */
namespace CalbeNex.Models
{
    public class ViewOpenRequisitionRequirementRequest : RequestBase
    {
        public int ClientID { get; set; }
        public int requisitionID { get; set; }
    }
}
