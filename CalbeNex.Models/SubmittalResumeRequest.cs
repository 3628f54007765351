namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the resume of the candidate of one submittal.
    /// </summary>
    public class SubmittalResumeRequest : RequestBase
    {
        public int CandidateID { get; set; }
        public int ReqSubID { get; set; }
    }
}
