namespace CalbeNex.Models
{
    /// <summary>
    /// One track code of a SOW requisition; the two texts are filled by the list for display.
    /// </summary>
    public class Trackcode
    {
        public string TrackCode { get; set; }
        public string TrackCodeName { get; set; }
        public string Active { get; set; }
        public string ActiveText { get; set; }
        public bool IsFinancialTracking { get; set; }
        public string IsFinancialTrackingText { get; set; }
    }
}
