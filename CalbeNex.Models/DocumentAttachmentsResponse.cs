/*
 * Response with an attachment list, column visibility settings, and two integers, HistoryTrack and
 * AuditTable.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class DocumentAttachmentsResponse : ResponseBase
    {
        /// <summary>
        /// Creates both the list and the visibility object, so a new response holds neither as null
        /// until a setter replaces it.
        /// </summary>
        public DocumentAttachmentsResponse()
        {
            DocumentAttachments = new List<DocumentAttachment>();
            DocumentAttachmentColumnVisibility = new DocumentAttachmentColumnVisibility();
        }
        public List<DocumentAttachment> DocumentAttachments { get; set; }
        public int HistoryTrack { get; set; }
        public int AuditTable { get; set; }
        public DocumentAttachmentColumnVisibility DocumentAttachmentColumnVisibility { get; set; }
    }
}
