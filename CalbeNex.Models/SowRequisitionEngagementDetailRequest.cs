namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the engagement description of one SOW requisition.
    /// </summary>
    public class SowRequisitionEngagementDetailRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int ClientID { get; set; }
    }
}
