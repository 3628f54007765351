/*
 * One security question: its ID, its text and a system-default text.
 */
namespace CalbeNex.Models
{
    public class SecurityQuestion
    {
        public string SecurityQuestionSystemDefault { get; set; }

        public string QuestionText { get; set; }

        public int SecurityQuestionID { get; set; }
    }
}
