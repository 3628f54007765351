/*
 * Asks for contact-us details, scoped by the client ID below.
 */
namespace CalbeNex.Models
{
    public class ContactUsRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
