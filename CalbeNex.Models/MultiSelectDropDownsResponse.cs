/*
 * Returns the requested multi-select lists, each a MultiSelectDropDown with its own ID and items.
 * The constructor starts the list empty rather than null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MultiSelectDropDownsResponse : ResponseBase
    {
        private List<MultiSelectDropDown> multiSelectDropDowns;
        public List<MultiSelectDropDown> MultiSelectDropDowns
        {
            get { return multiSelectDropDowns; }
            set { multiSelectDropDowns = value; }
        }
        public MultiSelectDropDownsResponse()
        {
            multiSelectDropDowns = new List<MultiSelectDropDown>();
        }
    }
}
