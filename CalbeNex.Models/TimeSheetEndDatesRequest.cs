/*
 * Requests one page of a timesheet's end dates, selected by Offset and PageSize, for a given
 * project and resource.
 */
namespace CalbeNex.Models
{
    public class TimeSheetEndDatesRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public int ProjectID { get; set; }
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public int ResourceID { get; set; }
    }
}
