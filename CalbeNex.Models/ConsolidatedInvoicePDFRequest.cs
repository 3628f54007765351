namespace CalbeNex.Models
{
    /// <summary>
    /// Asks for the PDF of one consolidated invoice.
    /// </summary>
    public class ConsolidatedInvoicePDFRequest : RequestBase
    {
        public int ConsolidatedInvoiceID { get; set; }
    }
}
