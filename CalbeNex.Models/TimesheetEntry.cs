using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// One time entry (a day's units or a start/end span) of a timesheet.
    /// </summary>
    public class TimesheetEntry
    {
        public DateTime TimesheetEntryDate { get; set; }
        public string TimesheetEntryDateDisplay { get; set; }
        public int? PayCodeID { get; set; }
        public string PayCodeName { get; set; }
        /// <summary>Pay code text the detail page's entry rows bind to.</summary>
        public string PayCodeDesc { get; set; }
        public short PayCodeRateTypeID { get; set; }
        public int? TrackCodeID { get; set; }
        public string TrackCodeName { get; set; }
        public string Units { get; set; }
        /// <summary>Units as displayed, bound by the detail page's entry rows.</summary>
        public string Units_dv { get; set; }
        public string PayRateTotal { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool HasBreakTime { get; set; }
        public bool IsBreakItem { get; set; }
        public bool MealBreakTakenVisibility { get; set; }
        public bool IsNewTimeEntry { get; set; }
        public bool IsUnitsDropdownVisibleForPeriodicDetail { get; set; }
        public bool SickTimeAccrualTracking { get; set; }
        public List<UserDefinedFields> TimeDetailCustomFields { get; set; }
    }
}
