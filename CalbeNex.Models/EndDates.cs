using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// One period-ending date a timesheet can be entered for.
    /// </summary>
    public class EndDates
    {
        public DateTime EndDateValue { get; set; }
        public string EndDateDisp { get; set; }
    }
}
