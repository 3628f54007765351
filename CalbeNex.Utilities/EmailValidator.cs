using System.Text.RegularExpressions;

namespace CalbeNex.Utilities
{
    public static class EmailValidator
    {
        /// <summary>True when the address has the form of Common.EmailRegex and only ASCII characters.</summary>
        public static bool GetValidEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && Regex.IsMatch(email, Common.EmailRegex) && !Regex.IsMatch(email, Common.RegexForNonAscii);
        }
    }
}
