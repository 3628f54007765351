/*
 * Requests a requisition's pricing details, identified by requisition ID and client ID.
 */
namespace CalbeNex.Models
{
    public class GetRequisitionPriceForSupplierRequest : RequestBase
    {
        public int RequisitionID { get; set; }
        public int ClientID { get; set; }
    }
}
