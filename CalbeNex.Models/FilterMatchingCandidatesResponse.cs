/*
 * Returns a page of matching candidates, a total record count and the requisition's submit-by
 * field. Each candidate carries the display values and submit-link settings used to show it.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class FilterMatchingCandidatesResponse : ResponseBase
    {
        /// <summary>
        /// Has no initializer, so it is null until assigned, even when no candidates match.
        /// </summary>
        public List<MatchingCandidate> Candidates { get; set; }
        public int RecordCount { get; set; }
        public CustomizedField SubmitProposalsByDate { get; set; }
    }
    public class MatchingCandidate
    {
        public int ReqCandID { get; set; }
        public string Name { get; set; }
        public int ActiveSubmits { get; set; }
        public int AcceptedOffers { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Holds the availability date as display text rather than a DateTime.
        /// </summary>
        public string DateAvailableDisp { get; set; }
        public string DesiredPay { get; set; }
        public bool ShowSubmitLink { get; set; }
        public string CurrencyCode { get; set; }
        public string PayCodeRateType { get; set; }
        public string SubmitReqButtonText { get; set; }
    }
}
