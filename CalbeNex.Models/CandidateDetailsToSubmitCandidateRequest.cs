/*
 * Identifies a candidate on a requisition distribution by integer IDs, each zero until it is set.
 */
namespace CalbeNex.Models
{
    public class CandidateDetailsToSubmitCandidateRequest : RequestBase
    {
        public int ReqCandID { get; set; }
        public int ClientID { get; set; }
        public int ReqID { get; set; }
        public int ReqDistVendorID { get; set; }
        public int ReqDistID { get; set; }
    }
}
