/*
 * Password-reset request by email address, and the response that returns a reset token.
 */
namespace CalbeNex.Models
{
    public class ForgotRequest
    {
        public string EmailAddress { get; set; }
    }

    public class ForgotResponse : ResponseBase
    {
        public string ResetToken { get; set; }
    }
}
