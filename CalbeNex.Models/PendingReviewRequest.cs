/*
 * Asks for an enrollment's pending review state, adding no members to EnrollmentBase.
 */
namespace CalbeNex.Models
{
    public class PendingReviewRequest : EnrollmentBase
    {
        public PendingReviewRequest()
        {

        }
    }
}
