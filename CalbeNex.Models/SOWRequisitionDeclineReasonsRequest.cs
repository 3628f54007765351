namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the reasons a SOW requisition can be declined with.
    /// </summary>
    public class SOWRequisitionDeclineReasonsRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
