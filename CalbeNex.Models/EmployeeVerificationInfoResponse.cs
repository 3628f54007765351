/*
 * Wraps an EmployeeVerificationInfoRequest together with the base response's template,
 * previous/next and proceed-button info, and creates all four in the constructor so none starts
 * null.
 */
namespace CalbeNex.Models
{
    public class EmployeeVerificationInfoResponse : BaseEnrollmentResponse
    {
        public EmployeeVerificationInfoRequest EmployeeVerificationInfo { get; set; }
        public  EmployeeVerificationInfoResponse()
        {
            EmployeeVerificationInfo = new EmployeeVerificationInfoRequest();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
    }
}
