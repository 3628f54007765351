/*
 * Request and response pairs for two engagement calls: one returns status change reasons, messages
 * and flags for closing an engagement, and the other submits a chosen CloseEngagementReason, with
 * a submit response that adds nothing to ResponseBase.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class CloseEngagementRequest : RequestBase
    {
        public int EngagementId { get; set; } 
        public int ClientId { get; set; }
        public int EngagementStatusID { get; set; } 
    }

    public class CloseEngagementResponse : ResponseBase
    {
        /// <summary>
        /// Starts StatusChangeReasonList empty, so a fresh response can be enumerated without a
        /// null check; the setter can still replace it with null.
        /// </summary>
        public CloseEngagementResponse()
        {
            StatusChangeReasonList = new List<KeyValuePair<string, string>>();
        }
        public List<KeyValuePair<string, string>> StatusChangeReasonList { get; set; }
        public string CloseEngagementMessageLable { get; set; }
        public string RemainingAmountMessage { get; set; }
        public bool IsPendingInvoiceExist { get; set; }
        public bool IsSubmit { get; set; }
    }

    public class SubmitCloseEngagementRequest : RequestBase
    {
        public int EngagementId { get; set; }
        public string CloseEngagementReason { get; set; }
    }

    public class SubmitCloseEngagementResponse : ResponseBase
    {
    }
}
