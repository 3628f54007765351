namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the reasons a request for proposal can be declined with.
    /// </summary>
    public class SOWRFPDeclineReasonsRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
