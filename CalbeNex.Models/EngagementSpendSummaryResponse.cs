namespace CalbeNex.Models
{
    /// <summary>
    /// The spend figures of an engagement; each figure carries its own caption and visibility.
    /// </summary>
    public class EngagementSpendSummaryResponse : ResponseBase
    {
        public CustomizedField ApprovedBudget { get; set; }
        public CustomizedField AmountReleasedForInvoicing { get; set; }
        public CustomizedField NotReleasedForInvoicing { get; set; }
        public CustomizedField AmountAwaitingApproval { get; set; }
        public CustomizedField ExpenseCap { get; set; }
        public CustomizedField TotalInvoiced { get; set; }
        public CustomizedField RemainingAvailableForInvoicing { get; set; }
        /// <summary>
        /// Percentages as text, for example "40".
        /// </summary>
        public string PercentageSpendUsed { get; set; }
        public string PercentageSpendRemaining { get; set; }
        public bool IsChartVisible { get; set; }
    }
}
