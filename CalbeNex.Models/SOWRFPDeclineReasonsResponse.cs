using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The reasons a request for proposal can be declined with.
    /// </summary>
    public class SOWRFPDeclineReasonsResponse : ResponseBase
    {
        public List<SelectListItem> DeclineReasons { get; set; }
    }
}
