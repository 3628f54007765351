namespace CalbeNex.Models
{
    /// <summary>
    /// Asks how many digits a phone number of the country may have.
    /// </summary>
    public class AllowedDigitInPhoneByCountryCodeRequest : RequestBase
    {
        public string CountryCode { get; set; }
    }
}
