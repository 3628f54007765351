namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the states of one country, given by its code.
    /// </summary>
    public class StatesRequest : RequestBase
    {
        public string CountryID { get; set; }
    }
}
