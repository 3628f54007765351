/*
 * Request and response pair for logging a DocuSign send; the response returns a history id and a
 * success flag.
 */
namespace CalbeNex.Models
{
    public class DocuSignLogSendRequest : EnrollmentBase
    {
        public string EnvelopeID { get; set; }
        public int DocuSignHistoryId { get; set; }
        public int ResourceChangeRequestDocumentID { get; set; }
    }
    public class DocuSignLogSendResponse : ResponseBase
    {
        public bool LogSuccess { get; set; }
        public int DocuSignHistoryId { get; set; }
    }
}
