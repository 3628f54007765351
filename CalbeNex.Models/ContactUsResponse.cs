/*
 * Contact-us details returned to the caller: service center, email, phone and fax.
 */
namespace CalbeNex.Models
{
    public class ContactUsResponse : ResponseBase
    {
        public string ServiceCenter { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
    }
}
