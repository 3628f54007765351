namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for a page of the track codes of one SOW requisition.
    /// </summary>
    public class RequisitionViewTrackCodeRequest : RequestBase
    {
        public string ReqID { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
    }
}
