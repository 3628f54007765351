using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines the FilterApprovalStepsResponse
    /// </summary>
    public class FilterApprovalStepsResponse : ResponseBase
    {
        /// <summary>
        /// The field initializer starts the list empty. Only assigning null through the setter
        /// below can make it null.
        /// </summary>
        private List<ApprovalStepDetails> approvalSteps = new List<ApprovalStepDetails>();

        /// <summary>
        /// Gets/Sets ApprovalSteps
        /// </summary>
        public List<ApprovalStepDetails> ApprovalSteps
        {
            get
            {
                return this.approvalSteps;
            }

            // Assigning null here makes the ApprovalSteps getter return null.
            set { this.approvalSteps = value; }
        }

        /// <summary>
        /// Gets RecordCount
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// Defines the details of an approval step
    /// </summary>
    public class ApprovalStepDetails
    {
        /// <summary>
        /// Gets/Sets ApprovalFlowOrder
        /// </summary>
        public string ApprovalFlowOrder { get; set; }

        /// <summary>
        /// Gets/Sets ApprovalStepName
        /// </summary>
        public string ApprovalStepName { get; set; }

        /// <summary>
        /// Gets/Sets DefaultApproverName
        /// </summary>
        public string DefaultApproverName { get; set; }

        /// <summary>
        /// Gets/Sets ApprovalStatusName
        /// </summary>
        public string ApprovalStatusName { get; set; }

        /// <summary>
        /// Gets/Sets ApprovedBy
        /// </summary>
        public string ApprovedBy { get; set; }

        /// <summary>
        /// Gets/Sets StatusChangeOn
        /// </summary>
        public string StatusChangeOn { get; set; }

        /// <summary>
        /// Gets/Sets ApprovalStatusID
        /// </summary>
        public int? ApprovalStatusID { get; set; }
    }
}
