/*
 * Holds one timesheet as the server returns it. It carries the identifying numbers and names of
 * the client, project and resource, and the period. It also carries the display and permission
 * switches, and separate lists of entries, pay code details and custom fields. Besides the two
 * custom field lists held here, each TimesheetEntry carries its own TimeDetailCustomFields.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A timesheet with its entries, custom fields and the flags that decide what may be edited.
    /// </summary>
    public class TimesheetDetailsResponse : ResponseBase
    {
        public int TimesheetID { get; set; }
        /// <summary>
        /// Nullable, so a timesheet may come without a type; check HasValue before reading it.
        /// </summary>
        public short? TimesheetTypeID { get; set; }
        public string TimesheetTypeName { get; set; }
        public int StatusID { get; set; }
        public int ProjectID { get; set; }
        public string ProjName { get; set; }
        public string ProjectPONumber { get; set; }
        public int ClientID { get; set; }
        public string ClientName { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// VendorID is nullable while ClientID and ResourceID are not, so a missing vendor reads as
        /// null rather than 0.
        /// </summary>
        public int? VendorID { get; set; }
        public int ResourceID { get; set; }
        public string ResourceCode { get; set; }
        public string ResourceFullName { get; set; }
        /// <summary>
        /// BeginDate and EndDt are DateTime values. EndDtDisp is a separate text for the end date
        /// and is not derived here from EndDt.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime EndDt { get; set; }
        public string EndDtDisp { get; set; }
        public string Note { get; set; }
        public string ApprovalManager { get; set; }
        public int ApprovalManagerId { get; set; }
        public string UnitsHeader { get; set; }
        public string BillCurrencyCode { get; set; }
        public string PayCurrencyCode { get; set; }
        public bool ShouldDisplayBillRate { get; set; }
        public bool ShouldDisplayPayRate { get; set; }
        public bool HasTrackCode { get; set; }
        public bool HasAssignTrackcodePermission { get; set; }
        public bool HasAddTrackcodePermission { get; set; }
        public bool EnableTimesheetAttachment { get; set; }
        public bool ManagerAddTime { get; set; }
        public bool ManagerSubmitTime { get; set; }
        /// <summary>
        /// TimeSheetApprovalRequired and Exempt are nullable, so null is a third state that differs
        /// from false.
        /// </summary>
        public bool? TimeSheetApprovalRequired { get; set; }
        public bool? Exempt { get; set; }
        public bool IsCANV { get; set; }
        public bool IsGDPRRemoved { get; set; }
        public bool ISResourceRejectedOrTerminated { get; set; }
        public bool DisplayRegulatoryMealPeriod { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        public bool IsDisplaySickTimeNegativeBalanceWarning { get; set; }
        /// <summary>
        /// The accrual balance is a nested object alongside the SickTimeAccrualTracking flag, and
        /// may be null when it is not sent.
        /// </summary>
        public SickTimeAccrualBalanceResponse SickTimeAccrualBalanceData { get; set; }
        public ManagedProject ManagedProject { get; set; }
        public ControlProperties TimesheetControlProperties { get; set; }
        public List<UserDefinedFields> TimesheetCustomFields { get; set; }
        /// <summary>
        /// Time detail custom fields kept apart from the timesheet-level TimesheetCustomFields
        /// above.
        /// </summary>
        public List<UserDefinedFields> TimeDetailCustomFields { get; set; }
        public List<TimesheetEntry> TimeSheetEntryList { get; set; }
        public List<TimesheetPayCodeDetail> TimesheetPayCodeDetails { get; set; }
    }
}
