/*
 * Asks for an enrollment's benefits acknowledgement data, adding nothing to what EnrollmentBase
 * carries.
 */
namespace CalbeNex.Models
{
    public class BenefitsAcknowledgementInfoRequest : EnrollmentBase
    {
        public BenefitsAcknowledgementInfoRequest()
        {

        }
    }
}
