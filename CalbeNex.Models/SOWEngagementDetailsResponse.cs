/*
 * Request and response for one SOW engagement's details. The request names the engagement, client,
 * contact and requisition type. The response returns header fields, mostly as CustomizedField,
 * plus rights flags and one visibility flag per tab. All bool flags read false until assigned.
 */
namespace CalbeNex.Models
{
    public class SOWEngagementDetailsRequest : RequestBase
    {
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public int RequisitionTypeID { get; set; }
    }
    public class SOWEngagementDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Creates ManagedProject up front so callers can set its members without a null check.
        /// Nothing else is created here, so every CustomizedField property starts null.
        /// </summary>
        public SOWEngagementDetailsResponse()
        {
            ManagedProject = new ManagedProject();
        }
        public int EngagementID { get; set; }
        public CustomizedField EngagementName { get; set; }
        /// <summary>
        /// Status text and StatusID are separate properties, and nothing here keeps them in step.
        /// </summary>
        public string Status { get; set; }
        public int StatusID { get; set; }
        public string Description { get; set; }
        public string CustomerManager { get; set; }
        public CustomizedField ApprovedBudget { get; set; }
        public int RequisitionID { get; set; }
        public CustomizedField BusinessUnit { get; set; }
        public CustomizedField JobClassName { get; set; }
        public CustomizedField ServiceProviderContact { get; set; }
        public CustomizedField TrackCodeName { get; set; }
        public CustomizedField StartDate { get; set; }
        public CustomizedField EndDate { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField CountryName { get; set; }
        public CustomizedField StateName { get; set; }
        public CustomizedField PostalCode { get; set; }
        /// <summary>
        /// Here RequisitionTypeID is a CustomizedField, while SOWEngagementDetailsRequest carries
        /// it as an int.
        /// </summary>
        public CustomizedField RequisitionTypeID { get; set; }
        public CustomizedField ExpenseCap { get; set; }
        public bool HasModifyEngagementRights { get; set; }
        public bool HasCloseEngagementRights { get; set; }
        public bool HasEngagegementReview { get; set; }
        public bool AllowServiceProviderToModifyEngagement { get; set; }
        public ManagedProject ManagedProject { get; set; }
        /// <summary>
        /// The tab flags are plain bools with no defaults set, so each reads false until assigned.
        /// </summary>
        public bool IsEngagementTrackCodeTabVisible { get; set; }
        public bool IsEngagementServiceInvoiceVisible { get; set; }
        public bool IsEngagementWorkerTabVisible { get; set; }
        public bool IsEngagementOwnersTabVisible { get; set; }
        public bool IsEngagementApprovalsTabVisible { get; set; }
        public bool IsEngagementMilestonesTabVisible { get; set; }
        public bool IsEngagementNotesTabVisible { get; set; }
        public bool IsEngagementAttachmentsTabVisible { get; set; }
        public bool IsEngagementHistoryTrackingTabVisible { get; set; }
        public bool IsEngagementReductionsTabVisible { get; set; }
        public bool IsEngagementAccrualTabVisible { get; set; }
        public bool IsEngagementCreditMemoTabVisible { get; set; }
        public bool IsChangeRequestDocumentTabVisible { get; set; }
        public bool IsChangeRequestNegotiation { get; set; }
        public bool IsEngagementScopeTabVisible { get; set; }
        public bool IsRedlineStarted { get; set; }

        public bool IsEngagementTimesheetTabVisible { get; set; }
    }
}
