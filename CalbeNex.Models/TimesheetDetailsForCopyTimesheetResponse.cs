/*
 * Requests copy details for a project and an optional end date. The response extends
 * TimesheetDetailsResponse with previous-timesheet, cloning, rounding and date values.
 */
using System;

namespace CalbeNex.Models
{
    public class TimesheetDetailsForCopyTimesheetRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public DateTime? EndDateValue { get; set; }
    }
    public class TimesheetDetailsForCopyTimesheetResponse : TimesheetDetailsResponse
    {
        public int? PreviousTimesheetID { get; set; }
        public bool EnableCloneTimesheet { get; set; }
        public int TimesheetRoundingID { get; set; }
        /// <summary>
        /// The project start date and the expiration date are held as text rather than DateTime.
        /// </summary>
        public string ProjStartDate { get; set; }
        public string ExpirationDt { get; set; }
    }
}
