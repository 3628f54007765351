namespace CalbeNex.Models
{
    /// <summary>
    /// A consolidated invoice PDF as bytes with its file name.
    /// </summary>
    public class ConsolidatedInvoicePDFResponse : ResponseBase
    {
        public string FileName { get; set; }
        public byte[] PDFResponseStream { get; set; }
    }
}
