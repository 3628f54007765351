/*
 * Returns the dossier, the phone-type choices and a dropdown of country calling codes.
 */
namespace CalbeNex.Models
{
    public class UserDossierDetailResponse : ResponseBase
    {
        public UserDossierDetails UserDossierDetails { get; set; }
        public PhoneTypeDropDown PhoneTypeDropDown { get; set; }
        public DropDown CountriesCallingCodesList { get; set; }
    }
}
