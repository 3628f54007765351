/*
 * Returns the available timesheet statuses, each an ID and a name, for a dropdown.
 */
namespace CalbeNex.Models
{
    public class Status
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
    public class TimesheetDropDownStatusResponse : ResponseBase
    {
        public TimesheetDropDownStatusResponse()
        {
            // The list starts empty, so the getter returns an empty list rather than null until
            // the setter assigns null.
            _timesheetStatuses = new System.Collections.Generic.List<Status>();
        }

        private System.Collections.Generic.List<Status> _timesheetStatuses;
        public System.Collections.Generic.List<Status> TimesheetStatuses
        {
            get
            {
                return _timesheetStatuses;
            }

            set
            {
                _timesheetStatuses = value;
            }
        }
    }
}
