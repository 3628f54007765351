/*
 * Request to extend a hire or offer. It identifies the candidate by requisition, submission and
 * candidate IDs, and carries the flags and start date the action needs. CandidateScore is
 * nullable, which keeps an absent score apart from zero.
 */
using System;

namespace CalbeNex.Models
{
    public class ExtendHireOrOfferCandidateRequest : RequestBase
    {
        public int ReqCandID { get; set; }
        public int ReqSubID { get; set; }
        public int ReqID { get; set; }
        public int OrgLevelID { get; set; }
        public int ClientID { get; set; }
        public DateTime RequisitionStartDate { get; set; }
        public bool IsActionTypeConfirmRate { get; set; }
        public bool RequireVendorToAcceptOffer { get; set; }
        public string HireorOfferAction { get; set; }
        public bool PreQualifiedCandidateOnly { get; set; }
        public float? CandidateScore { get; set; }
    }
}
