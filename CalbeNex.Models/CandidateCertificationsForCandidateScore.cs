namespace CalbeNex.Models
{
    /// <summary>
    /// A certification the requisition asks for, with the candidate's document status.
    /// </summary>
    public class CandidateCertificationsForCandidateScore
    {
        public string Certification { get; set; }
        public string Required { get; set; }
        public string DocumentType { get; set; }
        public string CandidateDocumentStatus { get; set; }
    }
}
