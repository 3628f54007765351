using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    #region Save SOW Timesheet Return

    /// <summary>
    /// TimesheetID is a plain int and reads as 0 when the response does not set it.
    /// </summary>
    public class SaveSOWTimesheetResponse:ResponseBase
    {
        /// <summary>
        /// Used by save SOW Timesheet result
        /// </summary>
        public int TimesheetID { get; set; }

        /// <summary>
        /// Used by save SOW Timesheet result
        /// </summary>
        public string DisplayMessage { get; set; }
    }

    #endregion



    #region Search SOW Timesheets Approval List

    /// <summary>
    /// The ending-date bounds are non-nullable and stay DateTime.MinValue when not set. The
    /// billable-unit bounds are strings and stay null. Offset and PageSize default to 0.
    /// </summary>
    public class SearchSOWTimesheetApprovalListRequest : RequestBase
    {
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public int ContactID { get; set; }

         /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public int TimesheetID { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public int EngagementID { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string Division { get; set; }

        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string EngagementName { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public DateTime MinTimesheetEndingDate { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public DateTime MaxTimesheetEndingDate { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string MinTotalBillableUnits { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string MaxTotalBillableUnits { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string EngagementBusinessUnit { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string ResourceCode { get; set; }
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string ResourceName { get; set; }   
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public int Offset { get; set; }   

        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public int PageSize { get; set; }   

        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public string SortColumnName { get; set; } 
        /// <summary>
        /// Used by SOW timesheet approval search
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }
    }

    #endregion

    #region Approve / Decline SOW Timesheets

    /// <summary>
    /// SOWTimesheets has no initializer, so it is null until a caller assigns a list.
    /// </summary>
    public class ApproveOrDeclineSOWTimesheetsRequest : RequestBase
    {
       
         /// <summary>
        /// used in Approve/ Decline SOW Timesheets
        /// </summary>
        public int ActionTypeID { get; set; }

        /// <summary>
        /// used in Approve/ Decline SOW Timesheets
        /// </summary>
        public List<ManagerApprovalSOWTimesheet> SOWTimesheets { get; set; }
        /// <summary>
        /// used in Approve/ Decline SOW Timesheets
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// used in Approve/ Decline SOW Timesheets
        /// </summary>
        public bool IsDeclineReasonsAvailable { get; set; }

        
    }

    /// <summary>
    /// ReasonsID is nullable so that no reason chosen stays distinct from an ID of 0.
    /// </summary>
    public class ManagerApprovalSOWTimesheet
    {
        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public int TimesheetID { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public int ApprovalStepID { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public int OrgLevelID { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public DateTime TimesheetEndingDate { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public int? ReasonsID { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public string ReasonText { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public string TimesheetDispaly { get; set; }

        /// <summary>
        /// Used by manager Approval SOW timesheet
        /// </summary>
        public CalbeNex.Common.Enums.ApprovalActionType SelectedActionType { get; set; }
    }

    public class ApproveOrDeclineSOWTimesheetsResponse:ResponseBase
    {
        /// <summary>
        /// SuccessIDs is a string kept apart from SuccessTimesheet, and nothing in this class keeps
        /// the two in step.
        /// </summary>
        public string SuccessIDs { get; set; }
        private List<SuccessFailTimesheet> successTimesheet;

        public ApproveOrDeclineSOWTimesheetsResponse()
        {
            // Both lists are created up front so a freshly built response can be iterated without
            // a null check. The setters below still accept null, and assigning a list shares that
            // instance rather than copying it.
            successTimesheet = new List<SuccessFailTimesheet>();
            failedTimesheet = new List<SuccessFailTimesheet>();
        }

        public List<SuccessFailTimesheet> SuccessTimesheet
        {
            get { return successTimesheet; }
            set { successTimesheet = value; }
        }

        private List<SuccessFailTimesheet> failedTimesheet;

        public List<SuccessFailTimesheet> FailedTimesheet
        {
            get { return failedTimesheet; }
            set { failedTimesheet = value; }
        }

    }

    #endregion

    public class SOWTimesheetRowEntry
    {
        public int EngagementPaycodeID { get; set; }

        public string EngagementPayCodeTypeName { get; set; }

        public int TrackCodeID { get; set; }
    }

    public class SOWTimesheetRowEntryView : SOWTimesheetRowEntry
    {

        public string TrackCodeName { get; set; }

        /// <summary>
        /// Multiplier is a decimal, so a value such as 1.5 is held exactly rather than as a binary
        /// fraction.
        /// </summary>
        public decimal Multiplier { get; set; }
    }

    public class EngagementTrackCode
    {
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">ID</exposeInSiteService>
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">EngagementTrackCodeID</exposeInSiteService>
        /// </summary>
        public int EngagementTrackCodeID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">EngagementID</exposeInSiteService>
        /// </summary>
        public int EngagementID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">TrackCodeID</exposeInSiteService>
        /// </summary>
        public int TrackCodeID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">ClientID</exposeInSiteService>
        /// </summary>
        public int ClientID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">TrackCode</exposeInSiteService>
        /// </summary>
        public string TrackCode { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">TrackCodeName</exposeInSiteService>
        /// </summary>
        public string TrackCodeName { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef1</exposeInSiteService>
        /// </summary>
        public string UserDef1 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef2</exposeInSiteService>
        /// </summary>
        public string UserDef2 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef3</exposeInSiteService>
        /// </summary>
        public string UserDef3 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef4</exposeInSiteService>
        /// </summary>
        public string UserDef4 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef5</exposeInSiteService>
        /// </summary>
        public string UserDef5 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef6</exposeInSiteService>
        /// </summary>
        public string UserDef6 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef7</exposeInSiteService>
        /// </summary>
        public string UserDef7 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef8</exposeInSiteService>
        /// </summary>
        public string UserDef8 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef9</exposeInSiteService>
        /// </summary>
        public string UserDef9 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDef10</exposeInSiteService>
        /// </summary>
        public string UserDef10 { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">StartEffectiveDate</exposeInSiteService>
        /// </summary>
        public DateTime? StartEffectiveDate { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">EndEffectiveDate</exposeInSiteService>
        /// </summary>
        public DateTime? EndEffectiveDate { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">IsDefault</exposeInSiteService>
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">CreatedByID</exposeInSiteService>
        /// </summary>
        public int CreatedByID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">CreateDt</exposeInSiteService>
        /// </summary>
        public DateTime CreateDt { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">ModifiedByID</exposeInSiteService>
        /// </summary>
        public int ModifiedByID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">Active</exposeInSiteService>
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">EngagementStartDate</exposeInSiteService>
        /// </summary>
        public DateTime EngagementStartDate { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">EngagementEndDate</exposeInSiteService>
        /// </summary>
        public DateTime EngagementEndDate { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">LastTouchDt</exposeInSiteService>
        /// </summary>
        public DateTime LastTouchDt { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">LastTouchBy</exposeInSiteService>
        /// </summary>
        public int LastTouchBy { get; set; }

        /// <summary>
        ///  <exposeInSiteService since="7.13.132.0">IsTaxTrackCode</exposeInSiteService>
        /// </summary>
        public bool IsTaxTrackCode { get; set; }
        /// <summary>
        /// Is track code assigned    
        /// </summary>
        public bool IsAssigned {  get; set; }
    }

    #region Resource Controls
    /// <summary>
    /// This particular class holds the field visibility information of the Resource Timesheet Detail View.
    /// </summary>
    public class ControlProperties
    {
        public ControlProperties()
        {
            // All seven flags start true, so a screen shows every button and field unless a caller
            // turns it off. A visibility property added later without a line here would start
            // false and stay hidden.
            SubmitButtonVisibility = true;
            SaveButtonVisibility = true;
            ApproveButtonVisibility = true;
            RejectButtonVisibility = true;
            EditButtonVisibility = true;
            ResourceNameAndEmailVisibility = true;
            DeleteAttachmentVisibility = true;
        }
        /// <summary>
        /// Used to Set Edit Button Visibility
        /// </summary>
        public bool EditButtonVisibility { get; set; }

        /// <summary>
        /// Used to Set Save Button Visibility
        /// </summary>
        public bool SaveButtonVisibility { get; set; }

        /// <summary>
        /// Used to Set Submit Button Visibility
        /// </summary>
        public bool SubmitButtonVisibility { get; set; }

        /// <summary>
        /// Used to Set Approve Button Visibility
        /// </summary>
        public bool ApproveButtonVisibility { get; set; }

        /// <summary>
        /// Used to Set Reject Button Visibility
        /// </summary>
        public bool RejectButtonVisibility { get; set; }

        /// <summary>
        /// Used to Set Resource Name And Email Visibility
        /// </summary>
        public bool ResourceNameAndEmailVisibility { get; set; }

        /// <summary>
        /// Used to Set Delete Attachment Visibility
        /// </summary>
        public bool DeleteAttachmentVisibility { get; set; }
    }
    #endregion
      
    #region Timesheets
    /// <summary>
    /// One timesheet row of the view and approve lists.
    /// </summary>
    public class Timesheet : ModelBase
    {
        public int TimesheetID { get; set; }
        public int ProjectID { get; set; }
        public int RequisitionTypeID { get; set; }
        public int TimeStatusID { get; set; }
        public string Status { get; set; }
        public string ResourceName { get; set; }
        public string ResourceCode { get; set; }
        public string ClientName { get; set; }
        public string BusinessUnit { get; set; }
        public string ProjectName { get; set; }
        public string ProjectVersion { get; set; }
        public string PeriodEnding { get; set; }
        public string TotalHours { get; set; }
        public string PayAmount { get; set; }
        public bool CanDisplayCustomer { get; set; }
        public bool CanDisplayDivision { get; set; }
        public bool CanDisplayResourceName { get; set; }
        public bool HasResourceNamePermission { get; set; }
        public bool HasResourceRatePermission { get; set; }
        /// <summary>
        /// Set when the timesheet is opened to copy the previous one.
        /// </summary>
        public bool IsCopyPrevious { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        public List<FieldsManagement> SickTimeCustomizedFieldsCollection { get; set; }
        public bool IsSicktimebalanceVisible { get; set; }
        public string SicktimebalanceLabel { get; set; }
        public string SicktimebalanceValue { get; set; }
        private CalbeNex.Common.Enums.ApprovalActionType _selectedImageSource;
        public CalbeNex.Common.Enums.ApprovalActionType SelectedImageSource
        {
            get => _selectedImageSource;
            set => SetProperty(ref _selectedImageSource, value);
        }
    }

    public class TimesheetsResponse : ResponseBase
    {
        public TimesheetsResponse()
        {
            // The list is created here so an empty result reads as zero timesheets rather than
            // null.
            timesheets = new List<Timesheet>();
        }

        private List<Timesheet> timesheets;

        public List<Timesheet> Timesheets
        {
            get { return timesheets; }
            set { timesheets = value; }
        }

        /// <summary>
        /// RecordCount is set on its own and is not taken from Timesheets.Count, so the two can
        /// differ.
        /// </summary>
        public int RecordCount { get; set; }
    }

    public class TimesheetDetailsRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        /// <summary>
        /// The three sort flags are independent booleans, and nothing in this class stops more than
        /// one being true at once.
        /// </summary>
        public bool SortByDate { get; set; }
        public bool SortByPayCode { get; set; }
        public bool SortByTrackCode { get; set; }
        public bool IsEditMode { get; set; }
    }
     #endregion

    #region Assigned UnAssigned TrackCodes
    /// <summary>
    /// This shape is the element type of TrackCodeList in UnAssignTrackCodeToProjectRequest.
    /// </summary>
    public class AssignedUnAssignedTrackCode
    {
        ///<exposeInSiteService since="7.13.130.0"/>
        public int TrackCodeID { get; set; }

        ///<exposeInSiteService since="7.13.130.0"/>
        public bool ActiveOnTimeExpense { get; set; }

        ///<exposeInSiteService since="7.13.130.0"/>
        public int RecID { get; set; }

        ///<exposeInSiteService since="7.13.132.0"/>
        public string TrackCodeName { get; set; }
    }
    #endregion

    public class ApprovalManagersRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public int ObjectID { get; set; }
    }

    public class ApprovalManagerResponse : ResponseBase
    {
        public ApprovalManagerResponse()
        {
            // Managers is non-null on a new response until a caller sets it otherwise.
            managers = new List<Manager>();
        }

        private List<Manager> managers;

        public List<Manager> Managers
        {
            get { return managers; }
            set { managers = value; }
        }
    }

    public class Manager
    {
        public string ManagerName { get; set; }

        public int ManagerID { get; set; }
    }

    public class UnAssignedTrackCodesToProjectResponse : ResponseBase
    {
        /// <summary>
        /// Unlike the other responses here, this class has no constructor, so UnAssignedTrackCodes
        /// stays null until assigned and readers must check for it.
        /// </summary>
        public List<UnAssignedTrackCode> UnAssignedTrackCodes { get; set; }

        public int RecordCount { get; set; }
    }

    public class UnAssignTrackCodeToProjectRequest : RequestBase
    {
        public int ProjectID { get; set; }

        public int ClientID { get; set; }

        public int TimesheetTypeID { get; set; }

        /// <summary>
        /// TrackCodeList has no initializer and is null until assigned.
        /// </summary>
        public List<AssignedUnAssignedTrackCode> TrackCodeList { get; set; }
    }

    public class AssignOrDeleteTrackCodeToProjectRequest : RequestBase
    {
        public int ProjectID { get; set; }

        public int TrackCodeID { get; set; }

        /// <summary>
        /// Both effective dates are nullable, so either may be sent unset as null.
        /// </summary>
        public DateTime? StartEffectiveDate { get; set; }

        public DateTime? EndEffectiveDate { get; set; }

        public bool IsAssignAction { get; set; }

        public int RecID { get; set; }

        public int TimesheetID { get; set; }
    }

    #region AdjustmentTrackCodes
    public class AddorEditTrackCodeRequest : RequestBase
    {
        private CustomFields customFields;

        public int ProjectID { get; set; }

        public int TrackCodeID { get; set; }

        public string TrackCode { get; set; }

        public string TrackCodeName { get; set; }

        public AddorEditTrackCodeRequest()
        {
            // A fresh request always carries a CustomFields instance, though the setter can still
            // replace it with null.
            customFields = new CustomFields();
        }

        public CustomFields CustomFields
        {
            get { return customFields; }
            set { customFields = value; }
        }

        public bool TrackCodeActive { get; set; }

        public int ClientManagerID { get; set; }

        public DateTime? StartEffectiveDt { get; set; }

        public DateTime? EndEffectiveDt { get; set; }

        public bool HasAssignTrackcodePermission { get; set; }
    }

    public class AddorEditTrackCodeResponse : ResponseBase
    {

    }

    #endregion

    #region AdjustmentTracksForTimesheet
    public class AdjustmentTracksForTimesheetRequest : RequestBase
    {
        public string AdjDocumentType { get; set; }
        /// <summary>
        /// AdjTimesheetID and AdjExpenseID are plain ints, so either one left unset is 0.
        /// </summary>
        public int AdjTimesheetID { get; set; }
        public int ProjectID { get; set; }
        public int AdjExpenseID { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
    }
    #endregion

    #region AdjustmentTimeAndExpense
    public class AdjustmentTracksForTimesheetResponse : ResponseBase
    {
        public AdjustmentTracksForTimesheetResponse()
        {
            // Created up front so an empty page yields an empty list. RecordCount below is set
            // separately from the list's count.
            timeSheetAdjustments = new List<TimeSheetAdjustment>();
        }

        List<TimeSheetAdjustment> timeSheetAdjustments;
        public List<TimeSheetAdjustment> TimeSheetAdjustments
        {
            get { return timeSheetAdjustments; }
            set { timeSheetAdjustments = value; }
        }

        /// <summary>
        /// This parameter is used to identify whether to make the visibility change.
        /// </summary>
        public bool DispManagerBill { get; set; }
        /// <summary>
        /// This parameter is used to get record count for paging
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// CreateDate and TotalHours are held as strings and are not parsed here, while BillTotal is a
    /// decimal.
    /// </summary>
    public class TimeSheetAdjustment
    {
        public int AdjustmentID { get; set; }
        public string AdjStatusName { get; set; }
        public string CreateDate { get; set; }
        public string DocType { get; set; }
        public string TotalHours { get; set; }
        public decimal BillTotal { get; set; }
        public string TotalHours_BillTotal_DisplayCaption { get; set; }
        public string TotalHours_BillTotal_DisplayValue { get; set; }
    }

    #endregion

    public class AgreementLevelPermissionsRequest : RequestBase
    {
       public int VendorID { get; set; }
    }

    /// <summary>
    /// Visible and MaximumLength are nullable, so unset stays distinct from false or 0.
    /// UserDefinedDropDown is null until assigned.
    /// </summary>
    public class UserDefinedFields
    {
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">ID</exposeInSiteService>
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">FieldName</exposeInSiteService>
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">Value</exposeInSiteService>
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">IsRequired</exposeInSiteService>
        /// </summary>
        public bool IsRequired { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">MaximumLength</exposeInSiteService>
        /// </summary>
        public int? MaximumLength { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">ControlID</exposeInSiteService>
        /// </summary>
        public int ControlID { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">UserDefinedDropDown</exposeInSiteService>
        /// </summary>
        public List<DropDownItem> UserDefinedDropDown { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">Visible</exposeInSiteService>
        /// </summary>
        public bool? Visible { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">IsUDFBool</exposeInSiteService>
        /// </summary>
        public bool IsUDFBool { get; set; }
        /// <summary>
        ///  <exposeInSiteService since="7.13.130.0">IsDisabled</exposeInSiteService>
        /// </summary>
        public bool IsDisabled { get; set; }
    }

    public class TrackCode
    {  
        /// <summary>
        /// TCPercentage is held as a string, and no numeric check happens in this class.
        /// </summary>
        public string TCPercentage { get; set; }

        public int TrackCodeID { get; set; }

        public string TrackCodeName { get; set; }
    }

    public class Confirmation
    {
        private List<ResultMessage> confirmationMessages;

        public string SendBackField { get; set; }

        public Confirmation()
        {
            // The message list starts empty, never null, on a new instance.
            confirmationMessages = new List<ResultMessage>();
        }

        public List<ResultMessage> ConfirmationMessages
        {
            get { return confirmationMessages; }
            set { confirmationMessages = value; }
        }
    }
}
