/*
 * Carries the pending count for each approval or work queue in one response. An absent count stays
 * 0, and ActionRequiredCounts stays null unless the payload includes it.
 */
namespace CalbeNex.Models
{
    /// <summary>
    /// Pending counts shown as bubbles on the dashboard and in the left menu.
    /// </summary>
    public class NotificationResponse : ResponseBase
    {
        /// <summary>
        /// Each int is a separate count. None is computed from another here, and no total is kept.
        /// </summary>
        public int TimeSheetApprovalCount { get; set; }
        public int ExpenseApprovalCount { get; set; }
        public int AdjustmentApprovalCount { get; set; }
        public int CreditMemoApprovalCount { get; set; }
        public int InvoiceApprovalCount { get; set; }
        public int InvoicesCount { get; set; }
        public int ProjectApprovalCount { get; set; }
        public int RequisitionApprovalCount { get; set; }
        public int ManageSubmissionApprovalCount { get; set; }
        public int InterviewCount { get; set; }
        public int RebateApprovalCount { get; set; }
        public int ServiceInvoiceApprovalCount { get; set; }
        public int SowEngagementApprovalCount { get; set; }
        public int SowRequisitionApprovalCount { get; set; }
        public int SOWTimesheetApprovalCount { get; set; }
        public int ProposalRequestApprovalCount { get; set; }
        public int MySOWRequisitionCount { get; set; }
        public int NumberOfPendingEngagementsReview { get; set; }
        /// <summary>
        /// The dashlette counts are sent separately from the approval counts above, for example
        /// SOWDashletteCount next to SowRequisitionApprovalCount.
        /// </summary>
        public int SOWDashletteCount { get; set; }
        public int SOWReqisitionDashletteCount { get; set; }
        public int SOWEngagementDocsCountForServiceProvider { get; set; }
        public int EquipmentAcknowledgmentCount { get; set; }
        public int WorkOrderCount { get; set; }
        /// <summary>
        /// A reference type, so check it for null before reading its counts.
        /// </summary>
        public ActionRequiredCounts ActionRequiredCounts { get; set; }
    }
}
