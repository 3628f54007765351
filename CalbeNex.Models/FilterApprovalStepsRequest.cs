using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Defines FilterApprovalStepsRequest
    /// </summary>
    public class FilterApprovalStepsRequest : RequestBase
    {
        /// <summary>
        /// ObjectID and ObjectPKID together name the object whose approval steps are listed.
        /// ClientID scopes the search to one client.
        /// </summary>
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int ClientID { get; set; }

        /// <summary>
        /// Gets ApprovalStepFlowOrder
        /// </summary>
        public string ApprovalFlowOrder { get; set; }
        /// <summary>
        /// Gets approval status id
        /// </summary>
        public int ApprovalStatusID { get; set; }
        /// <summary>
        /// Gets approval step name
        /// </summary>
        public string ApprovalStepName { get; set; }
        /// <summary>
        /// Gets user name who made the approval decision
        /// </summary>
        public string ApprovedBy { get; set; }
        /// <summary>
        /// Gets default approver name
        /// </summary>
        public string DefaultApproverName { get; set; }
        /// <summary>
        /// IndicatesStatus change on date is after StatusChangeOn date
        /// </summary>
        public bool IsAfterStatusChangeOn { get; set; }
        /// <summary>
        /// Gets the status change date
        /// </summary>
        public DateTime? StatusChangeOn { get; set; }
        /// <summary>
        /// Gets the offset
        /// </summary>
        public int OffSet { get; set; }
        /// <summary>
        /// Gets/Sets PageSize
        /// </summary>
        public int PageSize { get; set; }
        /// <summary>
        /// Gets/Sets IsSortInAscendingOrder
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }
        /// <summary>
        /// Gets/Sets SortColumnName
        /// </summary>
        public string SortColumnName { get; set; }

    }
}
