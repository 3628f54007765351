/*
 * Describes one page of open requisitions filtered by start and end date ranges, vendor,
 * requisition type, candidate status and counts of submitted and matching candidates. Offset and
 * PageSize choose the page, and a column name with a direction sets the order. The Select*Name and
 * SortColumnText fields carry display text alongside the IDs they go with.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterOpenRequisitionsRequest : RequestBase
    {
        /// <summary>
        /// The four date bounds are not nullable, so any bound left unset is DateTime.MinValue
        /// rather than absent.
        /// </summary>
        public DateTime MaxStartDate { get; set; }
        public DateTime MinStartDate { get; set; }
        public DateTime MaxEndDate { get; set; }
        public DateTime MinEndDate { get; set; }
        public bool IsSortInAscendingOrder { get; set; }

        public int VendorID { get; set; }
        public int ContactID { get; set; }
        public string SortColumnName { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public int ReqID { get; set; }
        public string RequisitionName { get; set; }
        public string TargetRate { get; set; }
        public int SubmittedCandidatesCount { get; set; }
        public int MatchingCandidatesCount { get; set; }
        /// <summary>
        /// These four flags go with the two counts above. Each one marks a greater-than or
        /// less-than comparison against its count.
        /// </summary>
        public bool IsGreaterThanSubmittedCandidatesCount { get; set; }
        public bool IsLessThanSubmittedCandidatesCount { get; set; }
        public bool IsLessThanMachingCandidatesCount { get; set; }
        public bool IsGreaterThanMachingCandidatesCount { get; set; }
        public int CandidateStatusId { get; set; }
        public bool ManageSubmission { get; set; }
        public int RequisitionTypeID { get; set; }
        public string SortColumnText { get; set; }
        public string SelectRequisitionTypeName { get; set; }
        public string SelectVendorName { get; set; }
        public string SelectCadidateStatusName { get; set; }
    }
}
