/*
 * Reports the outcome of an approve-or-decline call as two SuccessFailInvoice lists, one for
 * succeeded and one for failed. The constructor starts both lists empty, so they can be iterated
 * without a null check unless a setter assigns null.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineInvoiceResponse : ResponseBase
    {
        private List<SuccessFailInvoice> successInvoices; 
        private List<SuccessFailInvoice> failedInvoices;
        public ApproveOrDeclineInvoiceResponse() 
        {
            failedInvoices = new List<SuccessFailInvoice>();
            successInvoices = new List<SuccessFailInvoice>();
        }
        public List<SuccessFailInvoice> SuccessInvoices
        {
            get { return successInvoices; }
            set { successInvoices = value; }
        }
        public List<SuccessFailInvoice> FailedInvoices
        {
            get { return failedInvoices; }
            set { failedInvoices = value; }
        }
    }
}
