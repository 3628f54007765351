/*
 * Returns decline reasons as SelectListItem entries; the list is null until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class RequisitionSubmissionDeclineReasonsResponse : ResponseBase
    {
        public List<SelectListItem> DeclineReasons { get; set; }
    }
}
