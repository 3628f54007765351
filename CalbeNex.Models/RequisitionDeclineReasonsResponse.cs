/*
 * Response returning decline reasons as SelectListItem entries. The constructor creates the list
 * empty, so a response with no reasons reads as an empty list rather than null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class RequisitionDeclineReasonsResponse : ResponseBase
    {
        private List<SelectListItem> declineReasons;
        public RequisitionDeclineReasonsResponse() {
            declineReasons = new List<SelectListItem>();
        }
        public List<SelectListItem> DeclineReasons
        {
            get
            {
                return declineReasons;
            }
            set
            {
                declineReasons = value;
            }

        }


    }
}
