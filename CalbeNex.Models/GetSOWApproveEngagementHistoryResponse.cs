/*
 * Returns approval-step history rows and a RecordCount. The list has no initialiser.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetSOWApproveEngagementHistoryResponse : ResponseBase
    {
        public int RecordCount { get; set; }
        public List<EngHistoryResponsecls> HistoryResponse { get; set; }
    }
}
