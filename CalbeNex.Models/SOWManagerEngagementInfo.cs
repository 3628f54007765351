/*
 * Describes one SOW engagement as a manager sees it: names, dates and budget, status as both text
 * and EngagementStatusID, and flags for which change-request and SOW signatures are required.
 */
namespace CalbeNex.Models
{
    public class SOWManagerEngagementInfo
    {
        public int ClientID { get; set; }
        public int EngagementID { get; set; }
        public CustomizedField EngagementName { get; set; }
        public string Division { get; set; }
        public string ServiceProviderName { get; set; }
        public CustomizedField StartDate { get; set; }
        public CustomizedField EndDate { get; set; }
        public string PrimaryManager { get; set; }
        public string ClientName { get; set; }
        public CustomizedField ApprovedBudget { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Spend and invoice amounts are strings, so any math on them needs parsing first.
        /// </summary>
        public string AmountAvailableForInvoice { get; set; }
        public string TotalSpend { get; set; }
        public int EngagementStatusID { get; set; }
        public bool RequireChangeRequestAttachment { get; set; }
        public bool RequireChangeRequestAttachmentSingature { get; set; }
        public bool RequireChangeRequestAttachmentMSPSingature { get; set; }
        public string Duration { get; set; }
        public bool RequireManagerSOWSignature { get; set; }
        public bool RequireServiceProviderSOWSignature { get; set; }
        public string ServiceClassification { get; set; }
        public string ProcurementContactName { get; set; }
        /// <summary>
        /// Stored as its own flag; nothing here derives it from the signature requirement flags
        /// above.
        /// </summary>
        public bool ShowPendingSignatureIcon { get; set; }
    }
}
