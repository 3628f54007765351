/*
 * Request that batches one entry per requisition, each holding the requisition ID, the chosen
 * ApprovalActionType, and an optional DeclineReasonID with reason notes and names. ActionID and
 * ContactID apply to the whole batch. The constructor creates the RequisitionInfo list empty, so
 * entries can be added at once.
 */
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class ApproveDeclineRequisitionInfo
    {
        public string ReasonNotes { get; set; }
        public int? DeclineReasonID { get; set; }
        public int RequisitionID { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
        public string ReasonName { get; set; }
        public string Name { get; set; }
    }
    public class ApproveOrDeclineRequisitionRequest : RequestBase
    {
        private List<ApproveDeclineRequisitionInfo> requisitionInfo;

        public int ActionID { get; set; }

        public List<ApproveDeclineRequisitionInfo> RequisitionInfo { get { return requisitionInfo; } set { requisitionInfo = value; } }
        public int ContactID { get; set; }
        public ApproveOrDeclineRequisitionRequest()
        {
            requisitionInfo = new List<ApproveDeclineRequisitionInfo>();
        }

    }
}
