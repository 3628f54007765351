/*
 * Returns one change request's details for display. The name, dates, budget and business unit are
 * CustomizedField values. Duration, funds, percentages and the original end date arrive as plain
 * strings, so no arithmetic or date handling happens in this type.
 */
namespace CalbeNex.Models
{
    public class GetEngagementChangeRequestDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Spelled with a lowercase d in Id, unlike EngagementID below, which matters to anything
        /// that binds these fields by name.
        /// </summary>
        public int EngagementChangeRequestId { get; set; }
        public int EngagementID { get; set; }
        public CustomizedField EngagementStartDateString { get; set; }
        public CustomizedField EngagementEndDateString { get; set; }
        public string EngagementDuration { get; set; }
        public string AdditionalFundRequested { get; set; }
        public string TotalSpendPercent { get; set; }
        public string JustificationForChange { get; set; }
        public CustomizedField BusinessUnit { get; set; }
        public string OriginalEndDate { get; set; }
        public ManagedProject ManagedProject { get; set; }
        public string Division { get; set; }
        public string Status { get; set; }
        public string ServiceProviderName { get; set; }
        public CustomizedField EngagementName { get; set; }
        public CustomizedField ApprovedBudget { get; set; }
        public string AdditionalExpenseCap { get; set; }
    }
}
