/*
 * Holds the attachment list of one record.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class GetAttachmentsResponse : ResponseBase
    {
        public GetAttachmentsResponse()
        {
            // The list starts empty, not null, until the setter replaces it.
            Attachments = new List<AttachmentInfo>();
        }

        public List<AttachmentInfo> Attachments { get; set; }
    }
}
