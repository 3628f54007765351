using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The reasons a SOW requisition can be declined with.
    /// </summary>
    public class SOWRequisitionDeclineReasonsResponse : ResponseBase
    {
        public List<SelectListItem> DeclineReasons { get; set; }
    }
}
