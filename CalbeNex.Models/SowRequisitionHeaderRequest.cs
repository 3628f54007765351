namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the header of one SOW requisition.
    /// </summary>
    public class SowRequisitionHeaderRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public int requisitionTypeID { get; set; }
    }
}
