namespace CalbeNex.Models
{
    /// <summary>
    /// The allowed digit count of a phone number of the country.
    /// </summary>
    public class AllowedDigitInPhoneByCountryCodeResponse : ResponseBase
    {
        public string AllowedDigit { get; set; }
    }
}
