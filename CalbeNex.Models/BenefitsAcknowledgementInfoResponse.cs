/*
 * Returns the benefits acknowledgement data with the enrollment template, previous/next navigation
 * and proceed button details the page needs.
 */
namespace CalbeNex.Models
{
    public class BenefitsAcknowledgementInfoResponse : ResponseBase
    {
        /// <summary>
        /// Every nested object is created here, so a response sent back with only some parts filled
        /// in still has no null members.
        /// </summary>
        public BenefitsAcknowledgementInfoResponse()
        {
            BenefitsAcknowledgementInfo = new BenefitsAcknowledgementInfo();
            EnrollmentTemplateInfo = new EnrollmentTemplateInfo();
            PreviousNextInfo = new PreviousNextInfo();
            ProceedButtonInfo = new ProceedButtonInfo();
        }
        public BenefitsAcknowledgementInfo BenefitsAcknowledgementInfo { get; set; }
        public EnrollmentTemplateInfo EnrollmentTemplateInfo { get; set; }
        public PreviousNextInfo PreviousNextInfo { get; set; }
        public ProceedButtonInfo ProceedButtonInfo { get; set; }
    }
}
