using System;

namespace CalbeNex.Models
{
    /// <summary>
    /// The backend's current UTC time (operation CurrentUTCDateTimeRequest).
    /// </summary>
    public class CurrentUTCDateTimeResponse : ResponseBase
    {
        public DateTime CurrentUTCDateTime { get; set; }
    }
}
