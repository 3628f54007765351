/*
 * Reports the result of an approve-or-decline batch as two lists, one for timesheets that
 * succeeded and one for those that failed. Each entry pairs a timesheet ID with an error message.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class ApproveOrDeclineTimesheetResponse : ResponseBase
    {
        /// <summary>
        /// Both lists start empty, so results can be added without null checks. Assigning null
        /// through a setter makes that list null again.
        /// </summary>
        public ApproveOrDeclineTimesheetResponse()
        {
            _successTimesheet = new List<SuccessFailTimesheet>();
            _failedTimesheet = new List<SuccessFailTimesheet>();
        }
        private List<SuccessFailTimesheet> _successTimesheet;
        public List<SuccessFailTimesheet> SuccessTimesheet
        {
            get
            {
                return _successTimesheet;
            }
            set
            {
                _successTimesheet = value;
            }
        }

        private List<SuccessFailTimesheet> _failedTimesheet;
        public List<SuccessFailTimesheet> FailedTimesheet
        {
            get
            {
                return _failedTimesheet;
            }
            set
            {
                _failedTimesheet = value;
            }
        }
    }
    public class SuccessFailTimesheet
    {
        /// <summary>
        /// The ID is text here but an int in ApproveDeclineTimeSheetDetail, so it is converted when
        /// results are filled in.
        /// </summary>
        public string TimesheetID { get; set; }
        public string ErrorMessage { get; set; }
    }

}
