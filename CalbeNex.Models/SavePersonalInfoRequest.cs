/*
 * Sends personal and diversity data with the enrollment IDs; both are created here, so the
 * diversity choice lists start empty while PersonalInfo's lists stay null.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class SavePersonalInfoRequest : EnrollmentBase
    {
        public PersonalInfo PersonalInfo { get; set; }
        public DiversityInfo DiversityInfo { get; set; }


        public SavePersonalInfoRequest()
        {
            PersonalInfo = new PersonalInfo();
            DiversityInfo = new DiversityInfo();
        }
    }
}
