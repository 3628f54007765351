namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for a page of a candidate's competency scores.
    /// </summary>
    public class CandidateCompetenciesForCandidateScoreRequest : RequestBase
    {
        public int ReqID { get; set; }
        public int ReqCandID { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
    }
}
