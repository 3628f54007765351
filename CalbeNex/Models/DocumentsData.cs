using Newtonsoft.Json;

namespace CalbeNex.Models
{
    /// <summary>
    /// A Wrapper for Documents data
    /// </summary>
    public class DocumentsDataResponse : ResponseBase
    {
        /// <summary>
        /// Null if the response carries no documents.
        /// </summary>
        public DocumentsData[] DocumentsData { get; set; }
    }

    /// <summary>
    /// Documents data
    /// </summary>
    public class DocumentsData
    {
        /// <summary>
        /// DocumentID
        /// </summary>
        [JsonProperty("DocumentID")]
        public int DocumentID { get; set; }
        /// <summary>
        /// DocumentTypeID
        /// </summary>
        [JsonProperty("DocumentTypeID")]
        public int DocumentTypeID { get; set; }
        /// <summary>
        /// DocumentType
        /// </summary>
        [JsonProperty("DocumentType")]
        public string DocumentType { get; set; }
        /// <summary>
        /// DocumentName
        /// </summary>
        [JsonProperty("DocumentName")]
        public string DocumentName { get; set; }
        /// <summary>
        /// DocumentName
        /// </summary>        
        /// <remarks>Type DT_TEXT1 resource: Cert SBD WBENC 1 DocumentName: Certified Small Business Development-WBENC</remarks>
        [JsonProperty("Type DT_TEXT1 resource : TXT_Cert_SBD_WBENC_1")]
        public string DisplayedDocumentName { get; set; }
        /// <summary>
        /// Document DocumentStatusID
        /// </summary>
        [JsonProperty("DocumentStatusID")]
        public int DocumentStatusID { get; set; }
        /// <summary>
        /// Document DocumentStatus
        /// </summary>
        [JsonProperty("DocumentStatus")]
        public string DocumentStatus { get; set; }
        /// <summary>
        /// Document Attachments
        /// </summary>
        [JsonProperty("Attachments")]
        public AttachmentInfo[] Attachments { get; set; }
        /// <summary>
        /// Date Approved
        /// </summary>
        [JsonProperty("DateApproved")]
        public string DateApproved { get; set; }
        /// <summary>
        /// Sort Order
        /// </summary>
        [JsonProperty("SortOrder")]
        public int  SortOrder { get; set; }
        /// <summary>
        /// Notes
        /// </summary>
        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// True if Document has atleast any expired attachment
        /// </summary>
        public bool HasExpiredAttachments { get; set; }
    }
}
