namespace CalbeNex.Models
{
    /// <summary>
    /// The service provider of a SOW requisition.
    /// </summary>
    public class SowRequisitionServiceProviderResponse : ResponseBase
    {
        public ServiceProvider ServiceProvider { get; set; }
    }
}
