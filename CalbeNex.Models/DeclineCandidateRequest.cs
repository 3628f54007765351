namespace CalbeNex.Models
{
    /// <summary>
    /// Declines a candidate's submittal with a reason.
    /// </summary>
    public class DeclineCandidateRequest : RequestBase
    {
        public int ReqSubID { get; set; }
        public int ReqCandID { get; set; }
        public int DeclineReasonID { get; set; }
        public string DeclineReason { get; set; }
    }
}
