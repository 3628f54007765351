/*
 * Response wrapping one DocumentInfo plus the xDocApiKey and xDocApiValue strings.
 */
namespace CalbeNex.Models
{
    public class DocumentInfoResponse : ResponseBase
    {
        public DocumentInfo DocumentInfo { get; set; }
        public string xDocApiKey { get; set; }
        public string xDocApiValue { get; set; }
    }
}
