/*
 * Models for listing SOW timesheets. Two request shapes carry filters, paging and sort settings,
 * and a response holds one page of rows with a separate total count. The file also defines the row
 * type itself and display types that group detail rows by date or bundle a pay code, a track code
 * and rows for adding a line item. Row and group types derive from ModelBase, and only their
 * selection, image and code members go through SetProperty.
 */
using System;
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class FilterSOWTimesheetListRequest : RequestBase
    {
        public int ID { get; set; }
        public int EngagementID { get; set; }
        /// <summary>
        /// The status and the unit bounds below are strings, not numbers, so parsing and empty
        /// values are left to whoever reads them.
        /// </summary>
        public string TimesheetStatusID { get; set; }
        public bool HasAdjustments { get; set; }
        public string MinDoubleTimeUnits { get; set; }
        public string MaxDoubleTimeUnits { get; set; }
        public string MinOverTimeUnits { get; set; }
        public string MaxOverTimeUnits { get; set; }
        /// <summary>
        /// These are non-nullable DateTime values, so an unset bound holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime MinUpdatedDate{ get; set; }
        public DateTime MaxUpdatedDate{ get; set; }
        public DateTime MinTimesheetEndingDate{ get; set; }
        public DateTime MaxTimesheetEndingDate{ get; set; }
        public string MinRegularTime{ get; set; }
        public string MaxRegularTime{ get; set; }
        public string ResourceFirstName{ get; set; }
        public string ResourceLastName{ get; set; }
        public string ResourceCode{ get; set; }
        public int JobCatID{ get; set; }
        public DateTime MinSubmittedDate{ get; set; }
        public DateTime MaxSubmittedDate{ get; set; }
        public string MinTotaLUnits{ get; set; }
        public string MaxTotalUnits { get; set; }
        /// <summary>
        /// The paging values are passed through as set, and nothing here checks for zero or
        /// negative values.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }

    public class SOWTimesheetListResonse : ResponseBase
    {
        public SOWTimesheetListResonse()
        {
            SOWTimesheets = new List<SOWTimesheetList>();
        }
        /// <summary>
        /// RecordCount is set separately from SOWTimesheets, so it is not tied to the list's Count.
        /// </summary>
        public int RecordCount { get; set; }

        public List<SOWTimesheetList> SOWTimesheets { get; set; }

        public bool IsAddTimesheetVisible { get; set; }
        public bool IsCancelTimesheetVisible { get; set; }
    }
    /// <summary>
    /// A search variant that filters on text fields such as division, engagement and provider names
    /// instead of on unit ranges.
    /// </summary>
    public class SearchSOWTimesheetListRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public string TimesheetStatusID { get; set; }
        public DateTime MinUpdatedDate { get; set; }
        public DateTime MaxUpdatedDate { get; set; }
        public DateTime MinTimesheetEndingDate { get; set; }
        public DateTime MaxTimesheetEndingDate { get; set; }
        public string Division { get; set; }
        public string EngagementName { get; set; }
        public string ServiceProviderName { get; set; }
        public string ResourceFirstName { get; set; }
        public string ResourceLastName { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }

    /// <summary>
    /// One list row. IsSelected, IsMoreActionVisible, ImageSource and SelectedImageSource pass
    /// through SetProperty, and all other properties are plain auto-properties.
    /// </summary>
    public class SOWTimesheetList: ModelBase
    {
        bool _isSelected;
        bool _isMoreActionVisible;
        string _imageSource;
        ApprovalActionType _selectedImageSource;
        public int TimesheetID { get; set; }
        public int ResourceID { get; set; }
        public string Resource { get; set; }
        public string ResourceCode { get; set; }
        public string Division { get; set; }
        public int EngagementID { get; set; }
        public string EngagementName { get; set; }
        /// <summary>
        /// The nullable dates and hour columns let a row carry no value instead of
        /// DateTime.MinValue or 0.
        /// </summary>
        public DateTime? TimesheetEndingDate { get; set; }
        public decimal TotalUnits { get; set; }
        public DateTime? Updated { get; set; }
        public string ServiceProviderName { get; set; }
        public string TimesheetStatusName { get; set; }
        public decimal? RegularTime { get; set; }
        public decimal? Overtime { get; set; }
        public decimal? DoubleTime { get; set; }
        public string Adjustments { get; set; }
        public string EngagementStatus { get; set; }
        public string Email { get; set; }
        public string ServiceClassification { get; set; }
        public string ServiceCategory { get; set; }
        public DateTime? ProjectStartDate { get; set; }
        public DateTime? ProjectEndDate { get; set; }
        public DateTime? SubmittedDate { get; set; }
        public bool IsCancelTimesheetVisible { get; set; }
        public bool IsEditTimesheetVisible { get; set; }
        public bool IsCheckboxVisible { get; set; }
        public bool IsAddTimesheetVisible { get; set; }
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public bool IsMoreActionVisible { get => _isMoreActionVisible; set => SetProperty(ref _isMoreActionVisible, value); }
        public string ImageSource { get => _imageSource; set => SetProperty(ref _imageSource, value); }
        /// <summary>
        /// This is typed ApprovalActionType rather than string like ImageSource, so it holds an
        /// enum value.
        /// </summary>
        public ApprovalActionType SelectedImageSource { get => _selectedImageSource; set => SetProperty(ref _selectedImageSource, value); }
        public int? ApprovalStepID { get; set; }
        public string ApprovalStepName { get; set; }
        public string DefaultApprover { get; set; }
        public int DaysAwaitingApproval { get; set; }
        public string ApprovalFlowOrder { get; set; }
        public string ApprovalFlowName { get; set; }
        public int ApprovarContactID { get; set; }
        public int ApprovalFlowID { get; set; }
        public decimal TotalBillableUnits { get; set; }
        public string EngagementBusinessUnit { get; set; }
        public int OrgLevelID { get; set; }
    }

    /// <summary>
    /// Pairs a display string for a date with a decimal hour total.
    /// </summary>
    public class SowTotalHourDispaly
    {
        public string DateDisplay { get; set; }
        public decimal TotalHours { get; set; }
    }

    /// <summary>
    /// A detail row extended with a day name, a disabled flag, the pay code type and a panel ID.
    /// Because it inherits SOWTimesheetDetailsResponseDetailModel, it keeps that class's four
    /// SetProperty members.
    /// </summary>
    public class SowTimesheetEntryDetailDisplay:SOWTimesheetDetailsResponseDetailModel
    {
        public string DayName { get; set; }
        public bool IsDisabled { get; set; }
        public int EngagementPayCodeTypeID { get; set; }
        public string EngagementPayCodeTypeName { get; set; }
        public int PanelId { get; set; }

    }

    /// <summary>
    /// A List of detail rows that also carries the date it groups by. DateDisplay and DateValue
    /// have private setters, so they are fixed after construction.
    /// </summary>
    public class SowTimesheetEntryGroup : List<SowTimesheetEntryDetailDisplay>
    {
        public string DateDisplay { get; private set; }
        public DateTime DateValue { get; private set; }

        /// <summary>
        /// The rows are copied into this list through the IEnumerable constructor of List, so later
        /// changes to the passed list do not show here. A null list throws ArgumentNullException
        /// before the dates are set.
        /// </summary>
        public SowTimesheetEntryGroup(string dateDisplay, DateTime dateValue, List<SowTimesheetEntryDetailDisplay> SowTimesheetEntryDetailDisplayList) :
            base(SowTimesheetEntryDetailDisplayList)
        {
            DateDisplay = dateDisplay;
            DateValue = dateValue;
        }
    }

    /// <summary>
    /// Bundles the chosen pay code and track code with the rows of one line item. The row list is a
    /// plain property with no initializer, so it is null until assigned.
    /// </summary>
    public class SOWAddLineItemEntryGroup : ModelBase
    {
        EngagementPayCode _payCodes;
        string _payCodeCodeName;
        string _trackCodeName;
        int? _trackCodeID;
        EngagementTrackCode _trackCodes;
        public EngagementPayCode PayCodes { get => _payCodes; set => SetProperty(ref _payCodes, value); }
        public string PayCodeCodeName { get => _payCodeCodeName; set => SetProperty(ref _payCodeCodeName, value); }
        public List<SowTimesheetEntryDetailDisplay> SOWTimesheetDetailsResponseDetailModel { get; set; }
        public string TrackCodeName { get => _trackCodeName; set => SetProperty(ref _trackCodeName, value); }
        public int? TrackCodeID { get => _trackCodeID; set => SetProperty(ref _trackCodeID, value); }
        public EngagementTrackCode TrackCodes { get => _trackCodes; set => SetProperty(ref _trackCodes, value); }
    }
}
