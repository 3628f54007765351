/*
 * Returns the stored file's path, description and actual file name after an upload.
 */
namespace CalbeNex.Models
{
	public class UploadAttachementResponse : ResponseBase
    {
        public AttachmentLite AttachmentData { get; set; }
    }

    public class AttachmentLite
    {
        public string RelativePath { get; set; }
        public string Description { get; set; }
        public string ActualFileName { get; set; }
    }
}
