/*
 * Returns the recipients offered for emailing a note. The list is created on first read, so it is
 * never null.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class EmailShareWithResponse : ResponseBase
    {
        private ObservableCollection<DropDownItem> _EmailToList;

        public ObservableCollection<DropDownItem> EmailToList
        {
            // The ??= fills the field with an empty collection the first time it is read while
            // still null.
            get { return _EmailToList ??= new ObservableCollection<DropDownItem>(); }
            set { _EmailToList = value; }
        }
    }
}
