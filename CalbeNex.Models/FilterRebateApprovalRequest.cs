using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filter, sort and paging request for rebates; a null bound leaves that side of the range
    /// open.
    /// </summary>
    public class FilterRebateApprovalRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets the minimum total argeements
        /// </summary>
        public int? MinTotalAgreements { get; set; }

        /// <summary>
        /// Gets or sets the maximum total argeements
        /// </summary>
        public int? MaxTotalAgreements { get; set; }

        /// <summary>
        /// Gets or sets the minimum start date
        /// </summary>
        public DateTime? MinStartDate { get; set; }

        /// <summary>
        /// Gets or sets the maximum start date
        /// </summary>
        public DateTime? MaxStartDate { get; set; }

        /// <summary>
        /// Gets or sets the rebate ID
        /// </summary>
        public string RebateID { get; set; }

        /// <summary>
        /// Gets or sets the rebate plan master name
        /// </summary>
        public string RebatePlanMasterName { get; set; }

        /// <summary>
        /// Gets or sets the minimum end date
        /// </summary>
        public DateTime? MinEndDate { get; set; }

        /// <summary>
        /// Gets or sets the maximum end date
        /// </summary>
        public DateTime? MaxEndDate { get; set; }

        /// <summary>
        /// Gets or sets the minimum total amount
        /// </summary>
        public decimal? MinTotalAmount { get; set; }

        /// <summary>
        /// Gets or sets the maximum total amount
        /// </summary>
        public decimal? MaxTotalAmount { get; set; }

        /// <summary>
        /// Gets or sets the offset value
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets or sets the page size
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets the sort column name
        /// </summary>
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets or sets if the sorting is in ascending order or not
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }
    }
}
