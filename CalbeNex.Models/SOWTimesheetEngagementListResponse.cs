/*
 * Paired lookup requests and responses: one returns resources filtered by engagement ID and the
 * other returns engagements filtered by resource ID. Each response returns a list of
 * SelectListItem that its constructor creates empty.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SOWTimesheetResourceListRequest : RequestBase
    {
        public int EngagementID { get; set; }
    }

    public class SOWTimesheetResourceListResponse : ResponseBase
    {
        public SOWTimesheetResourceListResponse()
        {
            ResourceList = new List<SelectListItem>();
        }
        /// <summary>
        /// This list is empty after construction, though the setter accepts null.
        /// </summary>
        public List<SelectListItem> ResourceList { get; set; }
    }


    public class SOWTimesheetEngagementListRequest : RequestBase
    {
        public int ResourceID { get; set; }
    }

    public class SOWTimesheetEngagementListResponse : ResponseBase
    {
        public SOWTimesheetEngagementListResponse()
        {
            EngagementList = new List<SelectListItem>();
        }
        public List<SelectListItem> EngagementList { get; set; }
    }
}
