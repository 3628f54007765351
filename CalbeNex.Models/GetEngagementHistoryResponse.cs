/*
 * Returns field-change history with a RecordCount. The list is created on first read, so the
 * getter never yields null, even after null is assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetEngagementHistoryResponse : ResponseBase
    {
        List<EngagementHistory> engagementHistory;

        public List<EngagementHistory> EngagementHistory
        {
            get
            {
               return engagementHistory ?? (engagementHistory = new List<EngagementHistory>());
            }
            set
            {
                engagementHistory = value;
            }
        }

        public int RecordCount { get; set; }

    }
}
