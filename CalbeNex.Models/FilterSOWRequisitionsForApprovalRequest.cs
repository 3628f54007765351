/*
 * Carries the filter values, paging window and sort choice for one query of SOW requisitions
 * waiting for approval. Unlike the proposal filter, it also carries a ClientID.
 */
using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filters and pages the SOW requisitions waiting for the manager's approval.
    /// </summary>
    public class FilterSOWRequisitionsForApprovalRequest : RequestBase
    {
        public int ContactID { get; set; }
        public int ReqID { get; set; }
        public string ReqName { get; set; }
        public int RequisitionTypeID { get; set; }
        public int OrgLevelID { get; set; }
        public string BusinessUnit { get; set; }
        public string Location { get; set; }
        public string PrimaryManager { get; set; }
        public string ServiceProviderName { get; set; }
        /// <summary>
        /// The cost bounds are strings, so an empty or non-numeric value is passed on unchanged.
        /// </summary>
        public string MinEstimatedCost { get; set; }
        public string MaxEstimatedCost { get; set; }
        /// <summary>
        /// Non-nullable dates: an unset bound is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime MinReqStartDate { get; set; }
        public DateTime MaxReqStartDate { get; set; }
        public DateTime MinReqEndDate { get; set; }
        public DateTime MaxReqEndDate { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public int ClientID { get; set; }
    }
}
