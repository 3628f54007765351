using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the pending counts per division and requisition type of one object.
    /// </summary>
    public class DivisonRequisitionBubbleCountsRequest : RequestBase
    {
        public int DivisionID { get; set; }
        public List<DropDownItem> Divisions { get; set; }
        public List<DropDownItem> RequisitionTypes { get; set; }
        public int ObjectID { get; set; }
        public int ReqTypeID { get; set; }
        public bool IsReview { get; set; }
    }
}
