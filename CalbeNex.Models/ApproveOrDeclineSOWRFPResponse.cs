using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Splits a batch approve or decline into succeeded and failed requests for proposal.
    /// </summary>
    public class ApproveOrDeclineSOWRFPResponse : ResponseBase
    {
        public string SuccessIDs { get; set; }
        public List<SuccessFailRFP> SuccessRFPs { get; set; }
        public List<SuccessFailRFP> FailedRFPs { get; set; }
    }
}
