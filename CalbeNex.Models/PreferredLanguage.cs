/*
 * One language choice: its ID, display name and culture string.
 */
namespace CalbeNex.Models
{
    public class PreferredLanguage
    {
        public int LanguageID { get; set; }
        public string LanguageName { get; set; }

        public string UserCulture { get; set; }
    }
}
