/*
 * Wraps the shared InterviewDetailsRequestData to send interview details.
 */
namespace CalbeNex.Models
{
    public class SendInterviewDetailsRequest : RequestBase
    {
        public InterviewDetailsRequestData InterviewDetailsRequestData { get; set; }
    }
}
