namespace CalbeNex.Models
{
    /// <summary>
    /// A competency the requisition asks for, beside the candidate's own level.
    /// </summary>
    public class CandidateAndRequisitionCompetency
    {
        public string Competency { get; set; }
        public string Required { get; set; }
        public string RequisitionMinYearsExperience { get; set; }
        public string MinimumSkillLevel { get; set; }
        public string CandidateExperience { get; set; }
        public string CandidateSkillLevel { get; set; }
    }
}
