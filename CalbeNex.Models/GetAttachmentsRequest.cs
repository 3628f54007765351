namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the attachments of one record (ObjectPKID) of a module or object type (ObjectID).
    /// </summary>
    public class GetAttachmentsRequest : RequestBase
    {
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public int ReqTypeID { get; set; }
        public int AttachmentID { get; set; }
    }
}
