using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The compared submissions of one requisition, in the order of the request's ReqSubIDs.
    /// </summary>
    public class CandidatesCompareResponse : ResponseBase
    {
        public List<RequisitionSubmittal> Candidates { get; set; }
    }
}
