/*
 * Requisition statuses coded 1 to 15 without gaps, and requisition kinds.
 */
namespace CalbeNex.Common.Enums
{
    public enum ReqStatus
    {
        Draft = 1,
        Submitted = 2,
        Open = 3,
        Filled = 4,
        Cancelled = 5,
        Approved = 6,
        Declined = 7,
        Closed = 8,
        OnHold = 9,
        PendingEvaluation = 10,
        PendingEngagement_Creation = 11,
        PendingRFP = 12,
        PreApproval = 13,
        PreApprovalApproved = 14,
        PreApprovalDeclined = 15
    }

    public enum ReqType
    {
        StaffAugmentation=1,
        /// <summary>
        /// SOW takes 2 implicitly, the same value as ApproveEngagment, so casts and comparisons
        /// cannot tell the two apart.
        /// </summary>
        SOW,
        ApproveEngagment = 2
    }
}
