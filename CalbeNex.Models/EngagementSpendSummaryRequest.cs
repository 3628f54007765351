/*
 * Identifies the engagement and client for a spend summary.
 */
namespace CalbeNex.Models
{
    public class EngagementSpendSummaryRequest : RequestBase
    {
        public int EngagementID { get; set; }

        public int ClientID { get; set; }
    }
}
