/*
 * A response holding veto reason dropdown items and a display message. The constructor creates the
 * item list empty, so it is non-null until a caller assigns null through the setter.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class VetoReasonsResponse: ResponseBase
    {
        private List<DropDownItem> vetoLineItemReasonDropDown;
        public VetoReasonsResponse() {
            vetoLineItemReasonDropDown = new List<DropDownItem>();
        }
        /// <summary>
        /// Veto reason
        /// </summary>
        public List<DropDownItem> VetoLineItemReasonDropDown
        {
            get
            {
                return vetoLineItemReasonDropDown;
            }
            set
            {
                vetoLineItemReasonDropDown = value;
            }
        }

        /// <summary>
        /// Validation definition message
        /// </summary>
        public string DisplayMessage { set; get; }
    }
}
