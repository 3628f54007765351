/*
 * Request and response for one document's details. The request identifies the document, template,
 * envelope, vendor and master supplier. The response returns a DocumentInfo, not created here,
 * with an xDocApiKey and xDocApiValue pair.
 */
namespace CalbeNex.Models
{
    public class ResourceDocumentInfoRequest : EnrollmentBase
    {
        public int ClientDocId { get; set; }
        public int DocId { get; set; }
        public int ProjId { get; set; }
        public string TemplateID { get; set; }
        public string EnvelopId { get; set; }
        public int VendorId { get; set; }
        public int MasterSupplierId { get; set; }
    }

    public class ResourceDocumentInfoResponse : ResponseBase
    {
        public DocumentInfo DocumentInfo { get; set; }
        public string xDocApiKey { get; set; }
        public string xDocApiValue { get; set; }
    }
}
