/*
 * Holds one contact's primary address and a parallel preferred address, each part as a
 * CustomizedField, plus numeric field IDs, a county-visibility flag and preferred-state choices.
 * The constructor fills the three fields, so a new instance shows the county and has an empty
 * state list, while every CustomizedField stays null until a caller assigns it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class AddressInfo
    {
        public AddressInfoFields AddressInfoFieldIds;
        public bool IsCountyVisible;
        public List<SelectListItem> PreferredStatesList;
        public CustomizedField Address1 { get; set; }
        public CustomizedField Address2 { get; set; }
        public CustomizedField Zip { get; set; }
        public CustomizedField City { get; set; }
        public CustomizedField CountryCode { get; set; }
        public CustomizedField State { get; set; }
        public CustomizedField StateRecID { get; set; }
        public CustomizedField County { get; set; }

        public int ClientID { get; set; }
       

        /// <summary>
        /// Starts true through its initializer, so an unset instance treats the preferred address
        /// as matching the primary one.
        /// </summary>
        public bool SameAsPrimaryAddressCheck { get; set; }=true;

        public AddressInfo()
        {
            IsCountyVisible = true;
            AddressInfoFieldIds = new AddressInfoFields();
            PreferredStatesList = new List<SelectListItem>();
        }

        public CustomizedField PreferredAddress1 { get; set; }
        public CustomizedField PreferredAddress2 { get; set; }
        public CustomizedField PreferredZip { get; set; }
        public CustomizedField PreferredCity { get; set; }
        public CustomizedField PreferredCountryCode { get; set; }
        public CustomizedField PreferredState { get; set; }
        public CustomizedField PreferredStateRecID { get; set; }
        public CustomizedField PreferredCounty { get; set; }
    }
}
