/*
 * Data shapes for loading one SOW timesheet by ID and returning its header, per-day detail rows,
 * pay codes, days and adjustments. The response constructor creates the header model and the
 * detail row list, but DayList, PayCodes and RowEntries stay null until they are filled, so
 * readers must check them. Detail rows and pay codes derive from ModelBase and send a few setters
 * through its SetProperty, while every other member is a plain auto-property.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWTimesheetDetailsRequest : RequestBase
    {
        public int TimesheetID { get; set; }
    }

    public class SOWTimesheetDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Only these two members are created here; the other three lists on the response start as
        /// null.
        /// </summary>
        public SOWTimesheetDetailsResponse()
        {
            this.SOWTimesheetDetailModel = new SOWTimesheetDetailModel();
            this.SOWTimesheetDetailsResponseDetailModel = new List<SOWTimesheetDetailsResponseDetailModel>();
        }

        public SOWTimesheetDetailModel SOWTimesheetDetailModel { get; set; }

        public List<SOWTimesheetDetailsResponseDetailModel> SOWTimesheetDetailsResponseDetailModel { get; set; }

        /// <summary>
        /// DayList, PayCodes and RowEntries share their names with members of
        /// SOWTimesheetDetailModel, but the two sets are separate properties and nothing here keeps
        /// them in step.
        /// </summary>
        public List<SOWTimesheetDetailDays> DayList { get; set; }

        public List<EngagementPayCode> PayCodes { get; set; }

        public List<SOWTimesheetRowEntryView> RowEntries { get; set; }

    }

    /// <summary>
    /// The timesheet header holds identity, status, engagement and provider details, the date
    /// range, and visibility flags for the edit, submit, cancel, history and multiplier views. Its
    /// nested lists start as null because the class has no constructor.
    /// </summary>
    public class SOWTimesheetDetailModel
    {
        public string InfoMessages { get; set; }

        public string ErrorMessages { get; set; }

        public string WarningMessages { get; set; }

        public int TimesheetID { get; set; }

        public bool IsTimesheetDetailsEditVisible { get; set; }

        public bool IsAdjustmentHistoryVisible { get; set; }

        public bool IsTimesheetDetailsSubmitVisible { get; set; }

        public bool IsTimesheetMultiplierBillableHoursVisible { get; set; }

        public bool IsTimesheetDetailsCancelledVisible { get; set; }

        public int ResourceID { get; set; }

        public DateTime TimesheetEndingDate { get; set; }

        public int TimesheetStatusID { get; set; }

        public string ResourceName { get; set; }

        public string ResourceEmail { get; set; }

        public int EngagementID { get; set; }

        public string EngagementName { get; set; }

        public string EngagementOwner { get; set; }

        public int EngagementStatusID { get; set; }

        public string Division { get; set; }

        public string ServiceProviderName { get; set; }

        public string ServiceProviderContact { get; set; }

        public string TimesheetStatusName { get; set; }

        public string EngagementStatusName { get; set; }

        public string PayCodeTypeLabel { get; set; }

        /// <summary>
        /// This ID is nullable, unlike the other IDs here, so an absent value is null rather than
        /// 0.
        /// </summary>
        public int? ServiceInvoiceID { get; set; }

        public string ServiceInvoiceStatus { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }

        public int EngagementServiceProviderWorkerID { get; set; }

        public List<SOWAdjustment> SOWAdjustmentList { get; set; }

        public List<SOWTimesheetDetailDays> DayList { get; set; }

        public List<EngagementPayCode> PayCodes { get; set; }

        public List<EngagementTrackCode> TrackCodes { get; set; }

        public bool IsTrackCodeRequired { get; set; }

    }

    /// <summary>
    /// A detail row keyed by TimesheetDetailID and date. Units, TotalHours, TrackCodeName and
    /// TrackCodeID go through SetProperty, so only those four pass through the base class when they
    /// change; the rest are plain auto-properties.
    /// </summary>
    public class SOWTimesheetDetailsResponseDetailModel : ModelBase
    {
        decimal _units = 0;
        decimal _totalHours = 0;
        string _trackCodeName;
        int? _trackCodeID;
        public int TimesheetID { get; set; }

        public int EngagementPaycodeID { get; set; }

        public DateTime TimesheetDate { get; set; }

        public decimal BillableUnits { get; set; }

        public int PaycodeRateTypeID { get; set; }

        public decimal Multiplier { get; set; }

        public int TimesheetDetailID { get; set; }
        public decimal Units { get => _units; set => SetProperty(ref _units, value); }
        public decimal TotalHours { get => _totalHours; set => SetProperty(ref _totalHours, value); }
        public string TrackCodeName { get => _trackCodeName; set => SetProperty(ref _trackCodeName, value); }
        public int? TrackCodeID { get => _trackCodeID; set => SetProperty(ref _trackCodeID, value); }
    }

    /// <summary>
    /// A pay code for an engagement, where only TotalHours and EngagementPayCodeTypeName use
    /// SetProperty.
    /// </summary>
    public class EngagementPayCode:ModelBase
    {
        decimal _totalHours;
        string _engagementPayCodeTypeName;
        public int ID { get; set; }
        public int EngagementPaycodeID { get; set; }
        public int EngagementPayCodeTypeID { get; set; }
        public int EngagementID { get; set; }
        public decimal Multiplier { get; set; }
        public decimal TotalHours { get => _totalHours; set => SetProperty(ref _totalHours, value); }
        public string EngagementPayCodeTypeName { get=> _engagementPayCodeTypeName; set => SetProperty(ref _engagementPayCodeTypeName,value); }
    }

    public class SOWTimesheetDetailDays
    {
        public int DayId { get; set; }

        public string DayName { get; set; }

        public bool IsDisabled { get; set; }
        public DateTime DateValue { get; set; }
    }

    public class SOWAdjustment
    {
        public int SOWAdjustmentID { get; set; }

        public string AdjustmentStatusName { get; set; }

        /// <summary>
        /// This is typed double, while the other hour fields in this file are decimal, so combining
        /// them needs an explicit conversion.
        /// </summary>
        public double TotalHours { get; set; }
    }
}
