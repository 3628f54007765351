/*
 * Queries the approval history of one object, with filters on flow, method, approver and status,
 * plus paging, sorting and a date filter.
 */
using System;

namespace CalbeNex.Models
{
	public class ApprovalHistoryRequest : RequestBase
    {
        public string ApprovalFlowName { get; set; }
        public string ApprovalMethodName { get; set; }
        public string ApproverName { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int PageSize { get; set; }
        public int OffSet { get; set; }
        public string ApprovalStatusName { get; set; }
        /// <summary>
        /// StatusChangeOn is nullable; IsAfterStatusChangeOn is a separate bool that is sent even
        /// when no date is set.
        /// </summary>
        public DateTime? StatusChangeOn { get; set; }
        public bool IsAfterStatusChangeOn { get; set; }
        public string ApproverEmail { get; set; }
        public string ApprovalBrowserString { get; set; }
        public int ApprovalMethodID { get; set; }
        public int ApprovalStatusID { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
