/*
 * One pay code line of a timesheet. Rate, unit and total values are all stored as strings, so they
 * are already formatted for display.
 */
namespace CalbeNex.Models
{
    public class TimesheetPayCodeDetail
    {
        public string PayCode { get; set; }
        public string ResourceRate { get; set; }
        public string ZCBillRate { get; set; }
        public string Units { get; set; }
        public string Units_dv { get; set; }
        public string ResourcePayTotal { get; set; }
        public string ZCBillTotal { get; set; }
    }
}
