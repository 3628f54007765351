/*
 * Asks for one or more multi-select lists by numeric type ID, scoped by client, vendor, optional
 * contact and supplier type. The constructor creates DropDownTypeIDs empty, so IDs can be added at
 * once.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class MultiSelectDropDownsRequest : RequestBase
    {
        private List<int> dropDownTypeIDs;
        public List<int> DropDownTypeIDs
        {
            get { return dropDownTypeIDs; }
            set { dropDownTypeIDs = value; }
        }

        public int ClientID { get; set; }

        public int VendorID { get; set; }

        public int? ContactID { get; set; }

        public int SupplierTypeID { get; set; }

        public string ItemName { get; set; }

        public MultiSelectDropDownsRequest()
        {
            DropDownTypeIDs = new List<int>();
        }
    }
}
