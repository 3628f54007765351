/*
 * Document lookup by client document, project and section IDs, plus a pending-signature flag.
 */
namespace CalbeNex.Models
{
    public class DocumentInfoRequest : RequestBase
    {
        public int ClientDocId { get; set; }
        public int ProjId { get; set; }
        public int DocSectionId { get; set; }
        public bool PendingSignature { get; set; }
    }
}
