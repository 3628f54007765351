namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the countries the client allows.
    /// </summary>
    public class CountriesRequest : RequestBase
    {
        public int ClientID { get; set; }
    }
}
