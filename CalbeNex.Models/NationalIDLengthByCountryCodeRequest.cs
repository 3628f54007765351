/*
 * Takes the country code whose national ID length is wanted.
 */
namespace CalbeNex.Models
{
    public class NationalIDLengthByCountryCodeRequest : RequestBase
    {
        public string CountryCode { get; set; }
    }
}
