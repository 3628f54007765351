namespace CalbeNex.Models
{
    /// <summary>
    /// A ticked submittal handed to the compare page.
    /// </summary>
    public class SelectCandidate
    {
        public int ReqSubID { get; set; }
        public int CandidateScore { get; set; }
        public string Interviewd { get; set; }
    }
}
