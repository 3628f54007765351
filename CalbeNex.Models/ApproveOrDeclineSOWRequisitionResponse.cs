using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Splits a batch approve or decline into succeeded and failed SOW requisitions.
    /// </summary>
    public class ApproveOrDeclineSOWRequisitionResponse : ResponseBase
    {
        public List<SuccessFailSOWRequisition> SuccessSOWReq { get; set; }
        public List<SuccessFailSOWRequisition> FailedSOWReq { get; set; }
    }
}
