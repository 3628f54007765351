namespace CalbeNex.Models
{
    /// <summary>
    /// A country of the country picker.
    /// </summary>
    public class Country
    {
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }
}
