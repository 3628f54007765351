/*
 * Describes one approve-or-decline decision for an adjustment; ApproveOrDeclineAdjustmentRequest
 * sends a list of these, one per approval step.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
	public class AdjustmentApprovalStep
    {
        public int ApprovalStepID { get; set; }
        public int ActionID { get; set; }
        public string DeclineReason { get; set; }
        public int AdjustmentID { get; set; }
        public string DisplayDeclineTitle { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
    }
}
