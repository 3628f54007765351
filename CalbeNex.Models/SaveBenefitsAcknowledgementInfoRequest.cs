/*
 * Sends the benefits acknowledgement data to save for an enrollment.
 */
namespace CalbeNex.Models
{
   public class SaveBenefitsAcknowledgementInfoRequest : EnrollmentBase
    {
        public BenefitsAcknowledgementInfo BenefitsAcknowledgementInfo { get; set; }
        /// <summary>
        /// Creates the nested data object, so the save request is never sent with a null payload
        /// unless a caller sets one.
        /// </summary>
        public SaveBenefitsAcknowledgementInfoRequest()
        {
            BenefitsAcknowledgementInfo = new BenefitsAcknowledgementInfo();
        }
    }
}
