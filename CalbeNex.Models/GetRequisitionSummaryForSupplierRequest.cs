/*
 * Requests a requisition's summary, identified by requisition ID and client ID.
 */
namespace CalbeNex.Models
{
    public class GetRequisitionSummaryForSupplierRequest : RequestBase
    {
        public int RequisitionID { get; set; }
        public int ClientID { get; set; }
    }
}
