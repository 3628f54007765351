/*
 * Filters, sorts and pages the adjustments awaiting the user's approval, with criteria matching
 * the AdjustmentInfo fields plus amount and date ranges.
 */
using System;

namespace CalbeNex.Models
{
	public class FilterAdjustmentsForApprovalRequest : RequestBase
    {
        public int UserPreferredLanguageID { get; set; }
        public int UserPreferredCNLanguageID { get; set; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string SortColumnName { get; set; }
        public int AdjustmentID { get; set; }
        public int ApprovalStepID { get; set; }
        public int DocumentID { get; set; }
        public string ResourceName { get; set; }
        public string AdjustmentType { get; set; }
        /// <summary>
        /// TimeSheetEndingDate is nullable, with IsAfterTimeSheetEndingDate as a separate bool sent
        /// either way.
        /// </summary>
        public DateTime? TimeSheetEndingDate { get; set; }
        public bool IsAfterTimeSheetEndingDate { get; set; }
        public string DocumentType { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Customer amount bounds are strings while the pay amount bounds below are decimals, so
        /// the two ranges are set in different forms.
        /// </summary>
        public string MinAdjustmentCustomerAmount { get; set; }
        public string MaxAdjustmentCustomerAmount { get; set; }
        public decimal MinAdjustmentPayAmount { get; set; }
        public decimal MaxAdjustmentPayAmount { get; set; }
        public int ClientID { get; set; }
        public int FilterClientID { get; set; }
        public string SupplierName { get; set; }
        public string ProjectEngagementName { get; set; }
        public int EngagementID { get; set; }
        public int OrgLevelID { get; set; }
        /// <summary>
        /// The submitted-date bounds are not nullable; left unset they hold DateTime.MinValue and
        /// are still sent.
        /// </summary>
        public DateTime MinSubmittedDate { get; set; }
        public DateTime MaxSubmittedDate { get; set; }
        public string ResourceCode { get; set; }
        public string ProjectName { get; set; }
        public string ProjectVersion { get; set; }
    }
}
