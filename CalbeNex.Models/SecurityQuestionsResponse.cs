/*
 * Returns the available security questions with the user's current default question ID, its text
 * and the saved answer.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SecurityQuestionsResponse : ResponseBase
    {
        public List<SecurityQuestion> SecurityQuestionList { get; set; }

        public string SecurityQuestionSystemDefault { get; set; }

        public string SecurityAnswer { get; set; }

        public int SecurityQuestionSystemDefaultID { get; set; }
    }
}
