using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Approves or declines a batch of SOW requisitions.
    /// </summary>
    public class ApproveOrDeclineSOWRequisitionRequest : RequestBase
    {
        public int ActionTypeID { get; set; }
        public int ContactID { get; set; }
        public List<ApproveOrDeclineSOWRequisition> SOWRequisitions { get; set; }
    }
}
