/*
 * Holds an ID and a list of items. The constructor creates the list empty, so it is non-null until
 * something reassigns it.
 */
using System.Collections.Generic;
namespace CalbeNex.Models
{
    public class DropDown
    {

        public DropDown()
        {
            DropDownItemList = new List<DropDownItem>();
        }
        public string ID
        {
            get; set;
        }
        public List<DropDownItem> DropDownItemList
        {
            get; set;
        }
    }
}
