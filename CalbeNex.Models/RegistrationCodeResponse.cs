/*
 * Response derived from ResponseBase that returns a registration code string.
 */
namespace CalbeNex.Models
{
    public class RegistrationCodeResponse : ResponseBase
    {

        public string RegistrationCode { get; set; }
    }
}
