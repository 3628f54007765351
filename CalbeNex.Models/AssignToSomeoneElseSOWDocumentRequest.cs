/*
 * Request that identifies one attachment and envelope by requisition, engagement and
 * change-request IDs. It also carries a VMS-user flag and the name, initials and email of the
 * person it is sent to.
 */
namespace CalbeNex.Models
{
    public class AssignToSomeoneElseSOWDocumentRequest : RequestBase
    {
        public int ReqId { get; set; }
        public int EngagementId { get; set; }
        public int EngagementChangeRequestId { get; set; }
        public int AttachmentId { get; set; }
        public string EnvelopID { get; set; }
        public bool IsVMSUser { get; set; }
        public string UserName { get; set; }
        public string InitialName { get; set; }
        public string ToEmail { get; set; }

    }
}
