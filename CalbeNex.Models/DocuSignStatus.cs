/*
 * Carries DocuSign events into status processing through two requests: one for enrollment
 * documents, built on EnrollmentBase, and one for SOW engagement attachments, built on
 * RequestBase. Both share one response type.
 */
namespace CalbeNex.Models
{
    public class ProcessDocuSignStatusRequest: EnrollmentBase
    {
        public int DocSectionID { get; set; }
        public string DocuSignEvent { get; set; }
        public int ProjId { get; set; }
        public string EnvelopID { get; set; }
        public int ClientDocId { get; set; }
        public string ResourceCode { get; set; }
        public int DocuSignHistoryId { get; set; }
        public int ClientId { get; set; }
        public int VendorId { get; set; }
    }

    public class ProcessSOWDocuSignStatusRequest : RequestBase
    {
        public int ReqId { get; set; }
        public int EngagementId { get; set; }
        public int EngagementChangeRequestId { get; set; }
        public int AttachmentId { get; set; }
        public int DocID { get; set; }
        public string DocuSignEvent { get; set; }
        public string EnvelopID { get; set; }
    }

    /// <summary>
    /// Declares no members of its own, so a result reaches the caller only through what
    /// ResponseBase provides.
    /// </summary>
    public class ProcessDocuSignStatusResponse : ResponseBase
    {
    }
}
