/*
 * Response holding a list of RequisitionStatus entries, plus a single StatusID, its StatusText and
 * a StatusDefault string.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
   public class FilterManageSubmissionStatusResponse : ResponseBase
    {
        public List<RequisitionStatus> RequisitionStatuses { get; set; }
        public string StatusDefault { get; set; }
        public string StatusText { get; set; }
        public int StatusID { get; set; }
    }
}
