/*
 * Adds personal and diversity data plus a diversity-panel flag to the base enrollment response.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class PersonalInfoResponse : BaseEnrollmentResponse
    {
        public PersonalInfo PersonalInfo { get; set; }
        public DiversityInfo DiversityInfo { get; set; }
        public bool IsDiversityPanelVisible { get; set; }

        public PersonalInfoResponse()
        {
            PersonalInfo = new PersonalInfo();
            DiversityInfo = new DiversityInfo();
            // The base constructor already created these three; they are replaced here by new
            // empty instances.
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
    }
}
