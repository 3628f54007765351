/*
 * Groups a person's name fields with nested address and phone data. The constructor creates
 * AddressInfo and PhoneInfo, which in turn create their own field-ID holders, while every name
 * CustomizedField stays null until assigned.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class ContactInfo
    {
        public ContactInfo()
        {
            AddressInfo = new AddressInfo();
            PhoneInfo = new PhoneInfo();
        }
        public int EnrollmentStatusID { get; set; }
        public CustomizedField FirstName { get; set; }
        public CustomizedField PreferredName { get; set; }
        public CustomizedField MidName { get; set; }
        public CustomizedField LastName { get; set; }
        public CustomizedField PreviousName { get; set; }
        public int ClientID { get; set; }
        
        public AddressInfo AddressInfo { get; set; }
        public PhoneInfo PhoneInfo { get; set; }
    }
}
