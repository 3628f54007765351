/*
 * Request naming an attachment to delete, together with its object, object key and section IDs.
 */
namespace CalbeNex.Models
{
    public class DeleteDocumentAttachmentRequest : RequestBase
    {
        public int AttachmentID { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int DocSectionID { get; set; }
    }
}
