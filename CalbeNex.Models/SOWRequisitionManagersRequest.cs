namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for a page of the managers of one SOW requisition.
    /// </summary>
    public class SOWRequisitionManagersRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
    }
}
