/*
 * Carries the summary of one adjustment awaiting approval: its IDs, resource, client, supplier,
 * project and amounts, with the amounts and the timesheet ending date held as strings.
 * ApproveAdjustmentInfo has every one of these fields plus display and selection state.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
	public class AdjustmentInfo
    {
        public int ApprovalStepID { get; set; }
        public int AdjustmentID { get; set; }
        public int DocumentID { get; set; }
        public string ResourceName { get; set; }
        public string AdjustmentType { get; set; }
        public string AdjustmentCustomerAmount { get; set; }
        public string AdjustmentAmount { get; set; }
        public string AdjustmentPayAmount { get; set; }
        public string TimeSheetEndingDate { get; set; }
        public string DocumentType { get; set; }
        public string CurrencyCode { get; set; }
        /// <summary>
        /// ClientID is nullable here while the filter request uses a plain int.
        /// </summary>
        public int? ClientID { get; set; }
        public string ClientName { get; set; }
        public int ResourceID { get; set; }
        /// <summary>
        /// No initializer, so this list is null until set.
        /// </summary>
        public List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        public string SupplierName { get; set; }
        public string ProjectName { get; set; }
        public string ProjectEngagementName { get; set; }
        public string AdjustmentTitle { get; set; }
        public int EngagementID { get; set; }
        public string BusinessUnit { get; set; }
    }
}
