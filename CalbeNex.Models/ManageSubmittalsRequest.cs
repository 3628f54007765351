/*
 * Request for the submittals of one requisition. Offset and PageSize give the page. Sorting is
 * described twice, as SortColumnName with IsSortInAscendingOrder and as SortColumnText with
 * SortOrderByText. The remaining members are per-column filter values.
 */
using System;

namespace CalbeNex.Models
{
    public class ManageSubmittalsRequest:RequestBase
    {
        public int RequisitionID { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public int ReqSubID { get; set; }
        public int ReqCandID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ActiveSubmits and Interviewed are nullable, but CandidateScore is a plain int, so an
        /// unset score reads as 0, the same as an explicit zero.
        /// </summary>
        public int? ActiveSubmits { get; set; }
        public string Agreement { get; set; }
        public int? Interviewed { get; set; }
        public string ProposedBillRate { get; set; }
        public string ProposedOTRate { get; set; }
        public string ReqSubStatusName { get; set; }
        public DateTime MinReqSubSubmitDate { get; set; }
        public DateTime MaxReqSubSubmitDate { get; set; }
        public string ReqSubCurrencyID { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public int CandidateScore { get; set; }
        public bool IsAllCandidates { get; set; }
        public string SortColumnText { get; set; }
        public string SortOrderByText { get; set; }
    }
}
