/*
 * Wraps the list of phone-type entries used as dropdown choices.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{

    public class PhoneTypeDropDown
    {
        public List<DropDownItem> DropDownItemList { get; set; }
    }
   
}
