/*
 * Returns contact data with the template, previous/next and proceed-button objects, all four
 * created in the constructor. It derives from ResponseBase, not BaseEnrollmentResponse, so it
 * declares those three members itself.
 */
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class ContactInfoResponse : ResponseBase
    {
        public ContactInfoResponse()
        {

            ContactInfo = new ContactInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();

        }
        public ContactInfo ContactInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }
}
