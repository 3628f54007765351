/*
 * Defines a request keyed by project and timesheet ending date, and a response that lists entry
 * dates as strings, so each date is already formatted when stored.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class TimesheetEntryDateRequest : RequestBase
    {
        public DateTime TimesheetEndingDate { get; set; }
        public int ProjectID { get; set; }
    }
    public class EntryDateResponse : ResponseBase
    {
        public EntryDateResponse()
        {
            // Starting empty means a result with no dates is a list with zero entries, not null.
            _timesheetEntryDates = new List<string>();
        }
        List<string> _timesheetEntryDates;
        public List<string> TimesheetEntryDates
        {
            get
            {
                return _timesheetEntryDates;
            }

            set
            {
                _timesheetEntryDates = value;
            }
        }
    }
}
