/*
 * A request to submit or cancel one timesheet by ID and status with a confirmation flag, and a
 * bulk cancel request that takes a list of IDs. The response returns a message and a
 * confirmation-required flag.
 */
namespace CalbeNex.Models
{
    public class SubmitCancelSOWTimesheetRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public int TimesheetStatusID { get; set; }
        public bool IsNoWorkerManagerConfirmed { get; set; }
    }

    public class BulkCancelSOWTimesheetRequest : RequestBase
    {
        public System.Collections.Generic.List<int> TimesheetIDs { get; set; }
    }
    public class SubmitCancelSOWTimesheetResponse: ResponseBase
    {
        public string DisplayMessage { get; set; }

        public bool IsNoWorkerManagerConfirmationRequired { get; set; }
    }
}
