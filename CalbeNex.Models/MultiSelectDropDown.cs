/*
 * Groups a list of options under an ID. The constructor starts that list empty, so it is not null
 * unless reassigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MultiSelectDropDown
    {
        public string ID { get; set; }
        public List<MultiSelectDropDownItem> DropDownItemList { get; set; }

        public MultiSelectDropDown()
        {
            DropDownItemList = new List<MultiSelectDropDownItem>();
        }
    }
}
