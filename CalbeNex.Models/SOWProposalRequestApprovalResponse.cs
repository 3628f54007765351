using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of requests for proposal waiting for approval with the total count.
    /// </summary>
    public class SOWProposalRequestApprovalResponse : ResponseBase
    {
        public List<SOWProposalRequestApprovalData> SOWProposalRequests { get; set; }
        public int RecordCount { get; set; }
    }
}
