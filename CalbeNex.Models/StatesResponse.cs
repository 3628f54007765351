using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The states of the country asked for.
    /// </summary>
    public class StatesResponse : ResponseBase
    {
        public List<State> States { get; set; }
    }
}
