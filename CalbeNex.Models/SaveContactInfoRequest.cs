/*
 * Sends contact data with the enrollment IDs; the constructor creates ContactInfo, so its address
 * and phone parts exist.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class SaveContactInfoRequest : EnrollmentBase
    {
        public ContactInfo ContactInfo { get; set; }

        public SaveContactInfoRequest()
        {
            ContactInfo = new ContactInfo();
        }
    }
}
