/*
 * Base response for enrollment steps that need only template, previous/next and proceed-button
 * data; the constructor creates all three, so derived responses such as WelcomeResponse start with
 * them non-null.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class BaseEnrollmentResponse : ResponseBase
    {
        public BaseEnrollmentResponse()
        {
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }

        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
        
    }

    
}
