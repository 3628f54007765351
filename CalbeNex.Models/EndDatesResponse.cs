/*
 * Carries the period-ending dates a timesheet can be opened for, together with the project's
 * timesheet type, flags and custom-field definitions, in one response object. The lists and
 * nullable flags stay null unless the payload sets them.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The open period-ending dates of a project with the project's timesheet settings.
    /// </summary>
    public class EndDatesResponse : ResponseBase
    {
        public List<EndDates> EndDateList { get; set; }
        /// <summary>
        /// Nullable, so a missing setting (null) stays distinct from an explicit false.
        /// </summary>
        public bool? EnforceSequentialTime { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public string ProjPONum { get; set; }
        public short? TimesheetTypeID { get; set; }
        public string TimesheetTypeName { get; set; }
        public string UnitsHeader { get; set; }
        public bool HasTrackCode { get; set; }
        /// <summary>
        /// A count sent with the response, not computed from EndDateList here.
        /// </summary>
        public int RecordCount { get; set; }
        public bool HasAssignTrackcodePermission { get; set; }
        public bool HasAddTrackcodePermission { get; set; }
        public bool EnableTimesheetAttachment { get; set; }
        public bool ManagerAddTime { get; set; }
        public bool ManagerSubmitTime { get; set; }
        public bool? TimeSheetApprovalRequired { get; set; }
        public bool? IsCANV { get; set; }
        public bool? exempt { get; set; }
        public ControlProperties TimesheetControlProperties { get; set; }
        public List<UserDefinedFields> TimesheetCustomFields { get; set; }
        public List<UserDefinedFields> TimeDetailCustomFields { get; set; }
    }
}
