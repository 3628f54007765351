using System;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// One SOW requisition sent for approval or decline, with the decline reason when declined.
    /// </summary>
    public class ApproveOrDeclineSOWRequisition
    {
        public int RequisitionID { get; set; }
        public string ReqName { get; set; }
        public DateTime ReqStartDate { get; set; }
        public DateTime ReqEndDate { get; set; }
        public int ApprovalStepID { get; set; }
        public int DeclineReasonID { get; set; }
        public string ReasonNotes { get; set; }
        public string Note { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
        /// <summary>
        /// The server words its answer with this name; the list copies ReqName into it.
        /// </summary>
        public string EngagementName { get; set; }
    }
}
