/*
 * Five on/off flags, one for each attachment column or the edit button; all start false.
 */
namespace CalbeNex.Models
{
    public class DocumentAttachmentColumnVisibility
    {
        public bool Description { get; set; }
        public bool ExpirationDate { get; set; }
        public bool UploadedOn { get; set; }
        public bool CreatedDate { get; set; }
        public bool EditButton { get; set; }
    }
}
