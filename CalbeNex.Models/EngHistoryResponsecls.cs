/*
 * Holds one row of an engagement's approval-step history: the flow and status, who acted and how,
 * and preformatted display strings.
 */
using System;

namespace CalbeNex.Models
{
    public  class EngHistoryResponsecls
    {
        public int ApprovalStepHistoryID { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public string ApprovalFlowName { get; set; }
        /// <summary>
        /// Status, change time and method are nullable, so a step with no recorded action can leave
        /// them null.
        /// </summary>
        public Nullable<int> ApprovalStatusID { get; set; }
        public Nullable<System.DateTime> StatusChangeOn { get; set; }
        public string ApprovalStepByName { get; set; }
        public string ApprovalStepByEmail { get; set; }
        public string ApprovalStepByAddnlInfo { get; set; }
        public Nullable<int> ApprovalMethodID { get; set; }
        public string ApprovalBrowserString { get; set; }
        public string ApprovalStatusName { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ApprovalMethodName { get; set; }
        public string FormattedDate { get; set; }
        public string PopOverMessage { get; set; }
    }
}
