/*
 * Holds one SOW requisition row of the approval list, together with the action the user picks for
 * it.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// One SOW requisition waiting for the manager's approval.
    /// </summary>
    public class RequisitionInfo : ModelBase
    {
        public int ReqID { get; set; }
        public string ReqName { get; set; }
        /// <summary>
        /// The dates arrive as display text, not as DateTime values.
        /// </summary>
        public string ReqStartDate { get; set; }
        public string ReqEndDate { get; set; }
        /// <summary>
        /// Nullable: null when the row carries no approval step.
        /// </summary>
        public int? ApprovalStepId { get; set; }
        public int RequisitionTypeID { get; set; }
        public string Division { get; set; }
        public string PrimaryManager { get; set; }
        public string ServiceProviderName { get; set; }
        public CustomizedField BusinessUnit { get; set; }
        public CustomizedField EstimatedCost { get; set; }
        /// <summary>
        /// Changed only through SelectedActionType, so that SetProperty runs.
        /// </summary>
        private ApprovalActionType _selectedActionType;
        public ApprovalActionType SelectedActionType
        {
            get => _selectedActionType;
            set => SetProperty(ref _selectedActionType, value);
        }
    }
}
