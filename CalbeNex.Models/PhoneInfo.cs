/*
 * Holds a main and an alternate phone, each with calling country code and type as
 * CustomizedFields, plus two dropdowns and numeric field IDs. Only PhoneInfoFieldIds is created in
 * the constructor; every CustomizedField and both dropdowns stay null until assigned.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
   public class PhoneInfo
    {
        
        public PhoneInfoFields PhoneInfoFieldIds;
       
        public CustomizedField ContactNumberCallingCountryCode { get; set; }
        public CustomizedField Phone { get; set;}
        public CustomizedField PhoneTypeID { get; set; }
        public CustomizedField AltPhoneCallingCountryCode { get; set; }
        public CustomizedField AltPhone { get; set; }
        public CustomizedField AltPhoneTypeID { get; set; }
        
        public int ClientID { get; set; }

        public DropDown PhoneTypeDropDown { get; set; }

        public DropDown CountriesCallingCodesList { get; set; }



        public PhoneInfo()
        {
            PhoneInfoFieldIds = new PhoneInfoFields();
        }

    }
}
