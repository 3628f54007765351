/*
 * A request carrying a whole timesheet to save: the header IDs, the ending and begin dates, the
 * status, a track-code flag and the detail rows. The detail row list has no initializer, so it is
 * null unless set.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SaveSOWTimesheetRequest : RequestBase
    {
        public int TimesheetID { get; set; }
        public int ResourceID { get; set; }
        public int EngagementID { get; set; }
        public DateTime TimesheetEndingDate { get; set; }
        public DateTime BeginDate { get; set; }
        public int TimesheetStatusID { get; set; }
        public List<SOWTimesheetDetailsResponseDetailModel> SOWTimesheetDetailsResponseDetailModelList { get; set; }
        public bool IsTrackCodeRequired { get; set; }
    }
}
