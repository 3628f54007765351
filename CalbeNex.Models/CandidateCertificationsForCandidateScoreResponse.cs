using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of certifications with the total count.
    /// </summary>
    public class CandidateCertificationsForCandidateScoreResponse : ResponseBase
    {
        public List<CandidateCertificationsForCandidateScore> Certifications { get; set; }
        public int RecordCount { get; set; }
    }
}
