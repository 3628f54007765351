namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for a page of a candidate's certifications.
    /// </summary>
    public class CandidateCertificationsForCandidateScoreRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int ReqCandID { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
    }
}
