/*
 * Sends a member's employment explanation to save for an enrollment.
 */
using IdentityModel.OidcClient;

namespace CalbeNex.Models
{
    public class SaveEmploymentExplanationDetailsRequest : EnrollmentBase
    {
        public SaveEmploymentExplanationDetailsRequest()
        {
            // Created up front so callers can fill its fields without a null check.
            MemberEmploymentExplanation = new MemberEmploymentExplanationProperties();
        }
        public MemberEmploymentExplanationProperties MemberEmploymentExplanation { get; set; }
    }
}
