namespace CalbeNex.Models
{
    /// <summary>
    /// Saves the supplier's own number for an invoice.
    /// </summary>
    public class UpdateVendorInvoiceRequest : RequestBase
    {
        public int InvoiceID { get; set; }
        public string InvoiceNumber { get; set; }
        public string VendorInvNum { get; set; }
        public string UpdatedByLogin { get; set; }
    }
}
