using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of the managers of a SOW requisition with the total count.
    /// </summary>
    public class SOWRequisitionManagersResponse : ResponseBase
    {
        public List<SOWManagers> Managers { get; set; }
        public int RecordCount { get; set; }
    }
}
