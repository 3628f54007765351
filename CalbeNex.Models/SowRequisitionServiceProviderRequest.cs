namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the service provider of one SOW requisition.
    /// </summary>
    public class SowRequisitionServiceProviderRequest : RequestBase
    {
        public string ReqID { get; set; }
    }
}
