/*
 * One option in a multi-select list. The parameterless constructor leaves all members at their
 * defaults. The other constructor sets name and value, with IsSelect false unless passed.
 */
namespace CalbeNex.Models
{
    public class MultiSelectDropDownItem
    {
        public MultiSelectDropDownItem()
        {

        }
        public MultiSelectDropDownItem(string name, string value, bool isSelect = false)
        {
            Name = name;
            Value = value;
            IsSelect = isSelect;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsSelect { get; set; }
        public bool IsAllowMultiSelection { get; set; }
    }
}
