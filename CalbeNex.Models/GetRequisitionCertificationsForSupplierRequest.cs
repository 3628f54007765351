/*
 * Requests one page of a requisition's certifications, selected by OffSet and PageSize.
 */
namespace CalbeNex.Models
{
    public class GetRequisitionCertificationsForSupplierRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int PageSize { get; set; }
        public int OffSet { get; set; }
    }
}
