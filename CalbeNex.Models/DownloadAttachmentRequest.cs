/*
 * Asks for one attachment's content by object, attachment ID and RelativePath; IsResume is a bool
 * here.
 */
namespace CalbeNex.Models
{
	public class DownloadAttachmentRequest : RequestBase
    {
        public int ObjectID { get; set; }
        public string RelativePath { get; set; }
        public bool IsResume { get; set; }
        public int AttachmentID { get; set; }
        public bool IsSow { get; set; }
    }
}
