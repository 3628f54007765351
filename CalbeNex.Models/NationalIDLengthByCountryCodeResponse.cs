/*
 * Returns the minimum national ID length and its placeholder text.
 */
namespace CalbeNex.Models
{
    public class NationalIDLengthByCountryCodeResponse : ResponseBase
    {
        public string PlaceHolderText { get; set; }
        public int MinLength { get; set; }
    }
}
