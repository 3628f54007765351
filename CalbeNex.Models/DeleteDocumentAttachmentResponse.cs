/*
 * Response with no members of its own; everything comes from ResponseBase.
 */
namespace CalbeNex.Models
{
    public class DeleteDocumentAttachmentResponse : ResponseBase
    {
    }
}
