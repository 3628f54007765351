using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the track codes a time entry of the project can use.
    /// </summary>
    public class EntryTrackCodeRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public DateTime TimesheetEndingDate { get; set; }
        public int TimesheetTypeID { get; set; }
    }
}
