/*
 * Asks for the EULA text of one agreement type in one language.
 */
namespace CalbeNex.Models
{
	public class EulaTextRequest : RequestBase
    {
        public int LanguageID { get; set; }
        public int EndUserLicenseAgreementTypeID { get; set; }
	}
}
