using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for a project's timesheet settings for one period-ending date.
    /// </summary>
    public class ProjectByProjectIDTimesheetEndDateRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public DateTime TimeSheetEnding { get; set; }
        public bool EnforceSequentialTime { get; set; }
    }
}
