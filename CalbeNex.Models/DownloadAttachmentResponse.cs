/*
 * File content comes back as a string with its MIME and encoding type.
 */
namespace CalbeNex.Models
{
	public class DownloadAttachmentResponse : ResponseBase
    {
        public string FileContent { get; set; }
        public string MimeType { get; set; }
        public string EncodeType { get; set; }
    }
}
