namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the PDF of one supplier invoice.
    /// </summary>
    public class GetVendorInvoicePDFRequest : RequestBase
    {
        public int InvoiceID { get; set; }
        public int VendorID { get; set; }
    }
}
