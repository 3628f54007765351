/*
 * Flat data object holding an engagement's identifiers, dates, budget figures, location,
 * track-code settings and supplier details, along with drop-down option lists and customized
 * fields. Unlike the other request types here, it does not derive from RequestBase, so it carries
 * none of that base's members. Every member is a plain settable property with no validation or
 * computed logic. Nullable members such as TrackCodeID and the consolidation type IDs let an unset
 * value be told apart from zero.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common;

namespace CalbeNex.Models
{
    public class EngagementDetailRequest
    {

        /// <summary>
        /// This is a plain int, so an engagement that was never set reads as 0 rather than null.
        /// </summary>
        public int EngagementID { get; set; }
        public string EngagementName { get; set; }
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        /// <summary>
        /// Unlike most other IDs, this one is nullable, so "no track code" is distinct from an ID
        /// of 0.
        /// </summary>
        public Nullable<int> TrackCodeID { get; set; }
        public DateTime EngagementStartDate { get; set; }
        public DateTime EngagementEndDate { get; set; }
        public int EngagementStatusID { get; set; }
        public int StateReqID { get; set; }
        public string CountryCode { get; set; }
        public string CurrencyCode { get; set; }
        public int VendorID { get; set; }
        public int VendorContactID { get; set; }
        public int JobClassId { get; set; }
        public int RequisitionTypeID { get; set; }
        public string EngagementDescription { get; set; }
        /// <summary>
        /// Budget and spend amounts use decimal, which avoids binary rounding error in currency
        /// values.
        /// </summary>
        public decimal ApprovedBudget { get; set; }
        public int ReqID { get; set; }
        public int ProjectClassID { get; set; }
        public string UserDef1 { get; set; }
        public string UserDef2 { get; set; }
        public string UserDef3 { get; set; }
        public string UserDef4 { get; set; }
        public string UserDef5 { get; set; }
        public string UserDef6 { get; set; }
        public string UserDef7 { get; set; }
        public string UserDef8 { get; set; }
        public string UserDef9 { get; set; }
        public string UserDef10 { get; set; }
        public string OrgLevelName { get; set; }
        public string JobClassName { get; set; }
        public string ClientName { get; set; }
        public string ServiceProvider { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        public string EngagementStatusName { get; set; }
        public string TrackCodeName { get; set; }
        public string CurName { get; set; }
        public string PaymentLocation { get; set; }
        /// <summary>
        /// These spend and percentage figures are stored values only; nothing in this class derives
        /// them from ApprovedBudget or from each other, so whoever fills them must keep them
        /// consistent.
        /// </summary>
        public decimal TotalLineItemsAcrossMileStone { get; set; }
        public decimal AmountReleasedForInvoicing { get; set; }
        public decimal TotalInvoiced { get; set; }
        public decimal AmountAwaitingApproval { get; set; }
        public decimal UnallocatedSpend { get; set; }
        public decimal PercentageOfApprovedBudget { get; set; }
        public decimal RemainingAvailableForInvoicing { get; set; }
        public decimal PercentageConsumed { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        /// <summary>
        /// These nullable IDs have fixed widths (byte, int, short); null leaves the setting unset.
        /// </summary>
        public Nullable<Byte> AddressRuleId { get; set; }
        public Nullable<Int32> ClientDivisionId { get; set; }
        public Nullable<int> MarkupMatrixID { get; set; }
        public Nullable<Int16> InvoiceConsolidationTypeID1 { get; set; }
        public Nullable<Int16> InvoiceConsolidationTypeID2 { get; set; }
        public bool AllowManagersToAddNewTrackCodeOnEngagement { get; set; }
        public bool AllowManagersToAssignTrackCodeOnEngagement { get; set; }
        public int InvoiceOption { get; set; }
        public bool RequireEngagementTrackCode { get; set; }
        public bool AllowEngagementTrackCode { get; set; }
        public decimal POAmount { get; set; }
        public string POTitle { get; set; }
        public string ServiceProviderName { get; set; }
        public int ServiceProviderContactID { get; set; }
        public string MasterSupplierName { get; set; }
        public int ServiceInvoiceID { get; set; }
        public string StatusNote { get; set; }
        public bool AllowServiceProviderToAssignTrackCodesOnServiceInvoice { get; set; }
        /// <summary>
        /// This is a three-state flag: null means no compliance state was supplied, which differs
        /// from false.
        /// </summary>
        public bool? IsComplianceStarted { get; set; }
        /// <summary>
        /// DBEngagementStatusID and DBProjectClassID are separate values beside EngagementStatusID
        /// and ProjectClassID; nothing here ties them together.
        /// </summary>
        public int DBEngagementStatusID { get; set; }
        public int DBProjectClassID { get; set; }
        public string UpdatedByLogin { get; set; }
        public int ModifiedByID { get; set; }
        public decimal AdditionalFundRequested { get; set; }
        public string JustificationForChange { get; set; }
        /// <summary>
        /// The drop-down option lists travel with the data and stay null, not empty, until they are
        /// assigned.
        /// </summary>
        public IEnumerable<DropDownOptionItem> JobClassSelectList { get; set; }
        public IEnumerable<DropDownOptionItem> OrgLevelSelectList { get; set; }
        public IEnumerable<DropDownOptionItem> CountrySelectList { get; set; }
        public IEnumerable<DropDownOptionItem> StateSelectList { get; set; }
        public List<CustomizedField> CustomizedFieldsCollection { get; set; }
        public bool IsUpdateEngagementDetailButtonVisible { get; set; }
        /// <summary>
        /// This enum from CalbeNex.Common.Enums takes the enum's zero value when it is not set.
        /// </summary>
        public CalbeNex.Common.Enums.ApprovalsInsertOrCheck InsertOrCheck { get; set; }
        public int ClientManagerID { get; set; }
        public int melbetoUserID { get; set; }
        public Nullable<int> AdditionalApproverId { get; set; }


    }
}
