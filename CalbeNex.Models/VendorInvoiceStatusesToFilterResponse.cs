using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// The invoice statuses the list can be filtered by.
    /// </summary>
    public class VendorInvoiceStatusesToFilterResponse : ResponseBase
    {
        public List<VendorInvoiceStatus> VendorInvoiceStatuses { get; set; }
    }
}
