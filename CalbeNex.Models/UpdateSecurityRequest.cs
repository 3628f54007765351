/*
 * Sends the chosen default question ID, the answer and an optional custom question.
 */
namespace CalbeNex.Models
{
    public class UpdateSecurityRequest : RequestBase
    {
        public int SecurityQuestionSystemDefaultID { get; set; }

        public string SecurityAnswer { get; set; }

        public string CustomSecurityQuestion { get; set; }
    }
}
