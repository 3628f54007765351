/*
 * Extends AttachmentInfo with an object ID and a delete-by-object-ID flag.
 */
using System.ComponentModel.DataAnnotations;


namespace CalbeNex.Models
{
    public class ResourceDocumentAttachment : AttachmentInfo
    {
        public int ObjectID { get; set; }
        public bool DeleteByObjectId { get; set; }
    }
}
