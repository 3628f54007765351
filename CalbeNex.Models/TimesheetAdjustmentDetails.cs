/*
 * Summarises one timesheet adjustment. Every field, AdjustmentID and the amounts and dates
 * included, is a string, so nothing here parses or formats them; AdjustmentID is an int in the
 * other adjustment models.
 */
namespace CalbeNex.Models
{
	public class TimesheetAdjustmentDetails
    {
        public string ResourceName { get; set; }
        public string TimesheetOrExpenseDate { get; set; }
        public string OriginalDocument { get; set; }
        public string AdjustmentType { get; set; }
        public string AdjustmentPayAmount { get; set; }
        public string AdjustmentCustomerAmount { get; set; }
        public string OriginalAmount { get; set; }
        public string AdjustmentTitle { get; set; }
        public string AdjustmentID { get; set; }
        public string ProjectName { get; set; }
        public string SubmitDate { get; set; }
        public string SupplierName { get; set; }
        public string ProjectEngagementName { get; set; }
    }
}
