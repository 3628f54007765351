using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    /// <summary>
    /// A track code of a project with whether it is assigned to it.
    /// </summary>
    public class UnAssignedTrackCode
    {
        public int RecID { get; set; }
        public int TrackCodeID { get; set; }
        public string TrackCode { get; set; }
        public string TrackCodeName { get; set; }
        public bool TrackCodeAssigned { get; set; }

        /// <summary>
        /// TrackCodeAssigned shown as "Yes" or "No" in the list.
        /// </summary>
        public string TrackCodeAssignedValue
        {
            get
            {
                if (!TrackCodeAssigned)
                    return CultureUtility.GetResxNameByValue("No", false);
                else
                    return CultureUtility.GetResxNameByValue("Yes", false);
            }
        }
    }
}
