using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Divisions and requisition types with their bubble counts.
    /// </summary>
    public class DivisonRequisitionBubbleCountsResponse : ResponseBase
    {
        public List<DropDownItem> Divisions { get; set; }
        public List<DropDownItem> RequisitionTypes { get; set; }
    }
}
