/*
 * Requests, by project and an optional end date, whether a timesheet can be copied. The response
 * gives an optional previous timesheet ID and an enable flag.
 */
using System;
namespace CalbeNex.Models
{
    public class ShowHideCopyTimesheetRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public DateTime? TimesheetEndDate { get; set; }
    }
    public class ShowHideCopyTimesheetResponse : ResponseBase
    {
        public int? PreviousTimesheetID { get; set; }
        public bool EnableCloneTimesheet { get; set; }
    }
}
