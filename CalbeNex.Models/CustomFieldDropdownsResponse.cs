using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A list of drop-down items with its total count.
    /// </summary>
    public class CustomFieldDropdownsResponse : ResponseBase
    {
        public List<DropDownItem> DropDownItems { get; set; }
        public int DropDownItemCount { get; set; }
    }
}
