/*
 * Flat carrier for one engagement's fields, display names, budget figures, client settings and
 * change-request options, held together in one object. It has no base class, no constructor and no
 * logic, so every value is whatever a caller assigned. Unassigned ints and decimals read 0, bools
 * read false, DateTime fields read DateTime.MinValue, and strings, nullable fields and lists read
 * null.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Models;
namespace CalbeNex.Models
{
    public class EngagementChangeRequestData
    {
        public int EngagementID { get; set; }

        public string EngagementName { get; set; }

        public int ClientID { get; set; }

        public int OrgLevelID { get; set; }

        /// <summary>
        /// Nullable, unlike most IDs here, so an absent track code reads null rather than 0.
        /// </summary>
        public int? TrackCodeID { get; set; }

        /// <summary>
        /// Non-nullable, so an engagement never given dates carries DateTime.MinValue here, and
        /// callers cannot use null to tell unset from set.
        /// </summary>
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

        public decimal ApprovedBudget { get; set; }

        public int ReqID { get; set; }

        public int ProjectClassID { get; set; }

        /// <summary>
        /// UserDef1 through UserDef10 are ten independent free-text slots; nothing here validates
        /// them or limits their length.
        /// </summary>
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
        /// These amounts and percentages are stored as given; no property derives from another, so
        /// setting TotalInvoiced does not change RemainingAvailableForInvoicing or
        /// PercentageConsumed.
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
        /// byte? limits the value to 0–255 or null; assigning a larger int needs an explicit cast,
        /// which in an unchecked context wraps, so 256 becomes 0.
        /// </summary>
        public byte? AddressRuleId { get; set; }

        public int? ClientDivisionId { get; set; }

        public int? MarkupMatrixID { get; set; }

        /// <summary>
        /// short? holds -32768 to 32767 or null, and the two consolidation type IDs are set
        /// independently of each other.
        /// </summary>
        public short? InvoiceConsolidationTypeID1 { get; set; }

        public short? InvoiceConsolidationTypeID2 { get; set; }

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

        public bool? IsComplianceStarted { get; set; }

        /// <summary>
        /// Kept beside EngagementStatusID as a second status value; the class neither compares nor
        /// syncs the two, and the same holds for DBProjectClassID and ProjectClassID.
        /// </summary>
        public int DBEngagementStatusID { get; set; }

        public int DBProjectClassID { get; set; }
        public string UpdatedByLogin { get; set; }
        public int ModifiedByID { get; set; }
        public decimal AdditionalFundRequested { get; set; }
        public decimal ExpenseCap { get; set; }
        public decimal AdditionalExpenseCap { get; set; }
        public string JustificationForChange { get; set; }
        /// <summary>
        /// Select lists are typed as IEnumerable, so consumers can only enumerate them; they stay
        /// null until assigned, as does CustomizedFieldsCollection.
        /// </summary>
        public IEnumerable<DropDownOptionItem> JobClassSelectList { get; set; }
        public IEnumerable<DropDownOptionItem> OrgLevelSelectList { get; set; }
        public IEnumerable<DropDownOptionItem> CountrySelectList { get; set; }
        public IEnumerable<DropDownOptionItem> StateSelectList { get; set; }
        public List<CustomizedField> CustomizedFieldsCollection { get; set; }
        public bool IsUpdateEngagementDetailButtonVisible { get; set; }
        public int ClientManagerID { get; set; }
        public int zcwUserID { get; set; }
        public bool RequireChangeRequestAttachment { get; set; }
        public bool RequireChangeRequestAttachmentMSPSingature { get; set; }
        /// <summary>
        /// These two signature settings are ints while the neighbouring attachment flags are bools,
        /// so they can carry more than two states; this class gives their values no meaning.
        /// </summary>
        public int RequireChangeRequestAttachmentSignature { get; set; }
        public int RequireServiceProviderChangeRequestSignature { get; set; }
        public int? ChangeRequestAttachmentDocumentID { get; set; }
        public bool AllowToChangeChangeRequestSignRule { get; set; }
        public bool AutoApprovalConfirmed { get; set; }
        public int? PriceListID { get; set; }
        public int? AdditionalApproverId { get; set; }
        public bool UseChangeRequestNegotiation { get; set; }
        public bool IsChangeRequestFiledsUpdated { get; set; }
        /// <summary>
        /// Reads 0 when never assigned, whereas the nullable ChangeRequestTemplateId below reads
        /// null.
        /// </summary>
        public int EngagementChangeRequestID { get; set; }
        public int? ChangeRequestTemplateId { get; set; }
    }
}
