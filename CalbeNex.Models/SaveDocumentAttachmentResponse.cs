/*
 * Save response that reports only the IsNonCompliant flag.
 */
namespace CalbeNex.Models
{
    public class SaveDocumentAttachmentResponse : ResponseBase
    {
        public bool IsNonCompliant { get; set; }
    }
}
