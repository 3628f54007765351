using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of SOW requisitions waiting for approval, with the captions of two filter fields.
    /// </summary>
    public class SOWRequisitionsForApprovalResponse : ResponseBase
    {
        public List<RequisitionInfo> SOWRequisitionsInfo { get; set; }
        public int RecordCount { get; set; }
        public FilterWELNEVIKField FilterBusinessUnit { get; set; }
        public FilterWELNEVIKField FilterEstimatedCost { get; set; }
    }
}
