using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of competency scores with the total count.
    /// </summary>
    public class CandidateCompetenciesForCandidateScoreResponse : ResponseBase
    {
        public List<CandidateAndRequisitionCompetency> Competencies { get; set; }
        public int RecordCount { get; set; }
    }
}
