using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the divisions the contact may act in.
    /// </summary>
    public class DivisionsRequest : RequestBase
    {
        public Guid UserID { get; set; }
        public int ContactID { get; set; }
    }
}
