using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Approves or declines a batch of consolidated invoices.
    /// </summary>
    public class ApproveOrDeclineInvoiceRequest : RequestBase
    {
        public int ActionTypeID { get; set; }
        public int ContactID { get; set; }
        public List<ApproveOrDeclineInvoice> InvoiceList { get; set; }
    }
}
