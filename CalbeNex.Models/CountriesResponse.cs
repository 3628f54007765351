using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The countries to pick from.
    /// </summary>
    public class CountriesResponse : ResponseBase
    {
        public List<Country> Countries { get; set; }
    }
}
