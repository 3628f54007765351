/*
 * Returns a page of InvoiceInfo items and a RecordCount. The constructor starts the list empty,
 * and RecordCount is set separately rather than computed from the list.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class InvoicesForApprovalResponse : ResponseBase
    {
        private List<InvoiceInfo> invoiceInfo;
        public InvoicesForApprovalResponse()
        {
            invoiceInfo = new List<InvoiceInfo>();
        }
        public List<InvoiceInfo> InvoiceInfo
        {
            get
            {
                return invoiceInfo;
            }
            set
            {
                invoiceInfo = value;
            }
        }
        public int RecordCount { get; set; }
    }
}
