/*
 * Request for a document's attachments, identified by document, object and object key IDs. It also
 * carries tab and supplier IDs and the archived and description-required flags.
 */
namespace CalbeNex.Models
{
    public class GetDocumentAttachmentsRequest : RequestBase
    {
        public int DocID { get; set; }
        public int ObjectID { get; set; }
        public int ObjectPKID { get; set; }
        public bool IsArchived { get; set; }
        public int DocumentsTabId { get; set; }
        public int MasterSupplierID { get; set; }
        public bool IsDescriptionRequired { get; set; }
    }
}
