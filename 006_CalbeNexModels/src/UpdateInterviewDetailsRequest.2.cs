namespace CalbeNex.Models
{
    /// <summary>
    /// Same payload type as InterviewDetailsRequest, sent to the update call.
    /// </summary>
    public class UpdateInterviewDetailsRequest: RequestBase
    {
        public InterviewDetailsRequestData InterviewDetailsRequestData { get; set; }
    }
}
