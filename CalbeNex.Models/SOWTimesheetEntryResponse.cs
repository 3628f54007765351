/*
 * A request naming a resource, an engagement, an ending date and a timesheet ID. The response
 * constructor creates an empty SOWTimesheetDetailModel, so the model is non-null until it is
 * reassigned.
 */
using System;

namespace CalbeNex.Models
{
    public class SOWTimesheetEntryRequest : RequestBase
    {
        public int ResourceID { get; set; }
        public int EngagementID { get; set; }
        public DateTime TimesheetEndingDate { get; set; }
        public int SowTimesheetID { get; set; }
    }

    public class SOWTimesheetEntryResponse : ResponseBase
    {
        public SOWTimesheetEntryResponse()
        {
            this.SOWTimesheetDetailModel = new SOWTimesheetDetailModel();
        }
        public SOWTimesheetDetailModel SOWTimesheetDetailModel { get; set; }
    }
}
