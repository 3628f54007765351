/*
 * A request for period-ending choices by resource and engagement, with a response whose
 * SelectListItem list starts empty rather than null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWTimesheetPeriodEndingListRequest : RequestBase
    {
        public int ResourceID { get; set; }
        public int EngagementID { get; set; }
    }

    public class SOWTimesheetPeriodEndingListResponse : ResponseBase
    {
        public SOWTimesheetPeriodEndingListResponse()
        {
            PeriodEndingList = new List<SelectListItem>();
        }
        public List<SelectListItem> PeriodEndingList { get; set; }
    }
}
