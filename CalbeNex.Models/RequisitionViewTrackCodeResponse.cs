using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of track codes with the total count.
    /// </summary>
    public class RequisitionViewTrackCodeResponse : ResponseBase
    {
        public List<Trackcode> TrackCodes { get; set; }
        public int recordCount { get; set; }
    }
}
