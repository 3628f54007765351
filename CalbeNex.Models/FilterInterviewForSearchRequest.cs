/*
 * Criteria for searching and paging an interview list. Text filters sit beside numeric IDs for
 * agreement, division and requisition. Offset and PageSize pick one page, sorted by SortColumnName
 * in the direction IsSortInAscendingOrder gives. The latest-interview date bounds are nullable, so
 * either end of that range can be left open.
 */
using System;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class FilterInterviewForSearchRequest : RequestBase
    {
        public string Agreement { get; set; }
        public int AgreementID { get; set; }
        public string CandidateLast { get; set; }
        public string Division { get; set; }
        public int DivisionID { get; set; }
        public string InterviewerLast { get; set; }
        public string LatestInterviewStatus { get; set; }
        public string PrimaryManagerLast { get; set; }
        public string Requisition { get; set; }
        public int RequisitionID { get; set; }
        public string SubmissionStatus { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public DateTime? MinLatestInterview { get; set; }
        public DateTime? MaxLatestInterview { get; set; }
    }
}
