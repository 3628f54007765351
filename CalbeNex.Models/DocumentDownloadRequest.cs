/*
 * Download request whose three nullable IDs may be left unset, unlike the section ID and the
 * pending-signature flag.
 */
namespace CalbeNex.Models
{
    public class DocumentDownloadRequest : RequestBase
    {
        public int? ClientDocId { get; set; }
        public int? ProjId { get; set; }
        public int? ResourceId { get; set; }
        public int DocSectionId { get; set; }
        public bool PendingSignature { get; set; }
    }
}
