/*
 * Returns a page of status history entries. The field initializer creates the list empty, and
 * RecordCount is set separately.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SubmissionHistoryResponse : ResponseBase
    {
        public List<SubStatusHistory> ReqSubStatusHistory
        {
            get { return reqSubStatusHistory; }
            set { reqSubStatusHistory = value; }
        }
        List<SubStatusHistory> reqSubStatusHistory = new List<SubStatusHistory>();
        public int RecordCount { get; set; }
    }
}
