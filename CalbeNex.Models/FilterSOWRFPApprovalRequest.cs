/*
 * Carries the filter values, paging window and sort choice for one query of requests for proposal
 * waiting for approval.
 */
using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filters and pages the requests for proposal waiting for approval.
    /// </summary>
    public class FilterSOWRFPApprovalRequest : RequestBase
    {
        public int ContactID { get; set; }
        public int RFPId { get; set; }
        public string RFPName { get; set; }
        public string PrimaryManager { get; set; }
        /// <summary>
        /// The budget bounds are text, not numbers, so any parsing or range check happens outside
        /// this class.
        /// </summary>
        public string MinEstimatedBudget { get; set; }
        public string MaxEstimatedBudget { get; set; }
        /// <summary>
        /// The date bounds are non-nullable, so an unset bound holds DateTime.MinValue.
        /// </summary>
        public DateTime MinStartDate { get; set; }
        public DateTime MaxStartDate { get; set; }
        public DateTime MinEndDate { get; set; }
        public DateTime MaxEndDate { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
