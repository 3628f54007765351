/*
 * Asks for submission decline reasons for one client, by ClientID.
 */
namespace CalbeNex.Models
{
    public class RequisitionSubmissionDeclineReasonsRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
