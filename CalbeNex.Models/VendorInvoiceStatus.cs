namespace CalbeNex.Models
{
    /// <summary>
    /// An invoice status of the status filter.
    /// </summary>
    public class VendorInvoiceStatus
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
}
