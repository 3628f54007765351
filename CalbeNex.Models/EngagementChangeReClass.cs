/*
 * Holds one change request for display, mostly as preformatted strings.
 */
using CalbeNex.Common;

namespace CalbeNex.Models
{
    public class EngagementChangeReClass
    {
        public string ApprovalStatusName { get; set; }
        public string StatusChangeDate { get; set; }
        public string OrgLevelName { get; set; }
        public string EngagementStartDate { get; set; }
        public string EngagementEndDate { get; set; }
        public string EngagementDuration { get; set; }
        public string AdditionalFundRequested { get; set; }
        public string TotalSpendPercent { get; set; }
        public string JustificationForChange { get; set; }
        /// <summary>
        /// This is the only numeric field. FormattedAdditionalExpenseCap holds the same cap as
        /// text, and nothing in this class keeps the two in step.
        /// </summary>
        public decimal AdditionalExpenseCap { get; set; }
        public string FormattedAdditionalExpenseCap { get; set; }
    }
}
