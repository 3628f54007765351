/*
 * Holds one request for proposal in the approval list, with its linked requisition, dates and
 * budget as display text, and the decision and decline reason the user picks.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// One request for proposal waiting for approval, with the decision and reason chosen.
    /// </summary>
    public class SOWProposalRequestApprovalData : ModelBase
    {
        public int ProposalRequestID { get; set; }
        public string ProposalRequestName { get; set; }
        public string Title { get; set; }
        public int ApprovalStepID { get; set; }
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        public string PrimaryManager { get; set; }
        public string ExpectedStartDate { get; set; }
        public string ExpectedEndDate { get; set; }
        /// <summary>
        /// The budget and dates are strings as shown, not parsed values.
        /// </summary>
        public string EstimatedBudget { get; set; }
        public int ReqID { get; set; }
        public string ReqName { get; set; }
        public string Division { get; set; }
        public string DueDate { get; set; }
        public string SubmittedDate { get; set; }
        /// <summary>
        /// Nullable, so "no reason" stays distinct from an ID of 0.
        /// </summary>
        public int? ReasonsID { get; set; }
        public string ReasonText { get; set; }
        /// <summary>
        /// Changed only through SelectedActionType, so that ModelBase.SetProperty runs.
        /// </summary>
        private ApprovalActionType _selectedActionType;
        public ApprovalActionType SelectedActionType
        {
            get => _selectedActionType;
            set => SetProperty(ref _selectedActionType, value);
        }
    }
}
