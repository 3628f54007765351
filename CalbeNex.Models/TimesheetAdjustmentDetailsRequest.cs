/*
 * Asks for one timesheet adjustment's details within a client.
 */
namespace CalbeNex.Models
{
	public class TimesheetAdjustmentDetailsRequest : RequestBase
    {
        public int TimeSheetAdjustmentID { get; set; }
        public int ClientID { get; set; }
    }
}
