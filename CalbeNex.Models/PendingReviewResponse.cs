/*
 * Returns which enrollment step to show for a pending review.
 */
namespace CalbeNex.Models
{
    public class PendingReviewResponse : ResponseBase
    {
        public PendingReviewResponse()
        {
           
        }
        public int EnrollmentStepID { get; set; }
    }
}
