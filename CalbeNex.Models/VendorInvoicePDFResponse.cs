namespace CalbeNex.Models
{
    /// <summary>
    /// An invoice PDF as bytes with its file name.
    /// </summary>
    public class VendorInvoicePDFResponse : ResponseBase
    {
        public string FileName { get; set; }
        public byte[] PDFResponseStream { get; set; }
    }
}
