namespace CalbeNex.Models
{
    /// <summary>
    /// Supplier Payment Attachment request
    /// </summary>
    public class SupplierPaymentAttachmentRequest : RequestBase
    {
        /// <summary>
        /// Gets/Sets check id
        /// </summary>
        public int CheckID { get; set; }

    }


    /// <summary>
    /// Supplier Payment Attachment Response
    /// </summary>
    public class SupplierPaymentAttachmentResponse : ResponseBase
    {
        /// <summary>
        /// PDF Byte stream
        /// </summary>
        public byte[] PDFResponseStream { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        public string FileName { get; set; }
    }

}
