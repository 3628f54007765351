/*
 * Returns the engagement statuses offered as filter choices.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class EngagementStatusesToFilterResponse : ResponseBase
    {
        List<EngagementStatus> _engagementStatuses;

        /// <summary>
        /// The list starts empty, so a new response reads as an empty list rather than null, unless
        /// the setter is later given null.
        /// </summary>
        public EngagementStatusesToFilterResponse()
        {
            _engagementStatuses = new List<EngagementStatus>();
        }

        public List<EngagementStatus> EngagementStatuses
        {
            get
            {
                return _engagementStatuses;
            }
            set
            {
            _engagementStatuses = value;
            }
        }
    }
}
