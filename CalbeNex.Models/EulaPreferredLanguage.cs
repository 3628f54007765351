/*
 * Holds one EULA language choice with its culture and the captions shown for it. It derives from
 * ModelBase, but all properties are plain, so none raise PropertyChanged.
 */
namespace CalbeNex.Models
{
	public class EulaPreferredLanguage : ModelBase
    {
        public int LanguageID { get; set; }
        public string LanguageName { get; set; }
        public string UserCulture { get; set; }
        public string EulaAcceptStatement { get; set; }
        public string IAccept { get; set; }
        public string IDecline { get; set; }
        public string EulaMustAccept { get; set; }
        public string TermsAndConditions { get; set; }
        public string ButtonCancel { get; set; }
        public string ButtonContinue { get; set; }
    }
}
