using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// A page of supplier invoices with the total count.
    /// </summary>
    public class VendorInvoiceResponse : ResponseBase
    {
        public List<VendorInvoiceLight> VendorInvoiceDetailsList { get; set; }
        public int RecordCount { get; set; }
    }
}
