/*
 * Carries the criteria for listing engagements that await approval. It holds date ranges for
 * start, end and change request, text filters, a fund amount with a comparison flag, a requisition
 * type and org level, and paging and sort settings.
 */
using System;
using CalbeNex.Common;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class FilterSOWEngagementForApprovalRequest : RequestBase
    {
        #region Public Properties
        /// <summary>
        /// These DateTime bounds are not nullable, so an unset bound holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime MaxStartDate { get; set; }
        public DateTime MinStartDate { get; set; }
        public DateTime MaxEndDate { get; set; }
        public DateTime MinEndDate { get; set; }
        public int ClientID { get; set; }
        public string EngagementName { get; set; }
        public int EngagementID { get; set; }
        public string ServiceProviderName { get; set; }
        public string PrimaryManager { get; set; }
        public DateTime MinChangeRequestDate { get; set; }
        public DateTime MaxChangeRequestDate { get; set; }
        public string Justification { get; set; }
        public string FundRequested { get; set; }
        /// <summary>
        /// Chooses the direction used when comparing against FundRequested, which is itself held as
        /// a string.
        /// </summary>
        public bool IsFundGreaterThanEqualTo { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }

        public bool IsSortInAscendingOrder { get; set; }

        #endregion
        public int RequisitionTypeID { get; set; }

        public int OrgLevelID { get; set; }
        public bool IsFromFilter { get; set; }

    }
}
