namespace CalbeNex.Models
{
    /// <summary>
    /// Carries only the result of the delete.
    /// </summary>
    public class DeleteAttachmentResponse : ResponseBase
    {
    }
}
