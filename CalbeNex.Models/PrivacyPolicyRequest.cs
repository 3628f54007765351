/*
 * Asks for the privacy policy text in one language.
 */
namespace CalbeNex.Models
{
    public class PrivacyPolicyRequest : RequestBase
    {
        public int LanguageID { get; set; }
    }
}
