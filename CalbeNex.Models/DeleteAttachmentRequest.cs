namespace CalbeNex.Models
{
    /// <summary>
    /// Deletes one attachment of an object.
    /// </summary>
    public class DeleteAttachmentRequest : RequestBase
    {
        public int AttachmentID { get; set; }
        public string AttachmentPath { get; set; }
        public int ObjectID { get; set; }
    }
}
