/*
 * Returns an engagement's change requests, an IsApproved flag and a RecordCount.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetEngagementChangeRequestListResponse : ResponseBase
    {
        List<EngagementChangeReClass> _EngagementChangeRequestList;

        public bool IsApproved { get; set; }
        public List<EngagementChangeReClass> EngagementChangeRequestList
        {
            // Creates the list on first read, so this getter never returns null, even after the
            // setter is given null.
            get { return _EngagementChangeRequestList ?? (_EngagementChangeRequestList = new List<EngagementChangeReClass>()); }
            set { _EngagementChangeRequestList = value; }
        }
        public int RecordCount { get; set; }
    }
}
