/*
 * Identifies one resource document to download by client document, document, project, resource and
 * section ids. The vendor, change-request and attachment ids are nullable and may be absent.
 */
namespace CalbeNex.Models
{
    public class ResourceDocumentDownloadRequest : EnrollmentBase
    {
        public int ClientDocId { get; set; }
        public int DocId { get; set; }
        public int ProjId { get; set; }
        public int ResourceId { get; set; }
        public int DocSectionId { get; set; }
        public int? VendorId { get; set; }
        public int? ResourceChangeRequestDocumentID { get; set; }
        public int? AttachmentID { get; set; }
        public bool RequireSignature { get; set; }
        public int DocumentStatusID { get; set; }

        public string EnvelopID { get; set; }

        /// <summary>
        /// IsSigned holds an int rather than a bool.
        /// </summary>
        public int IsSigned { get; set; }
    }
}
