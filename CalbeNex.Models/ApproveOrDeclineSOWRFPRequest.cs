using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Approves or declines a batch of requests for proposal.
    /// </summary>
    public class ApproveOrDeclineSOWRFPRequest : RequestBase
    {
        public int ActionTypeID { get; set; }
        public int ClientID { get; set; }
        public bool IsDeclineReasonsAvailable { get; set; }
        public List<SOWProposalRequestApprovalData> SOWProposalRequests { get; set; }
    }
}
