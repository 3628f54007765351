/*
 * A plain holder pairing a selected LineItem with its invoice ID, a manager name, and flags for
 * track-code edits, veto links and the approval context.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceLineItem
    {
        public LineItem SelectedLineItem { get; set; }

        public int ServiceInvoiceId { get; set; }

        public string CustomerManager { get; set; }

        public bool IsEditTrackCodeLinkVisible { get; set; }

        public bool IsVetoItemLinkVisible { get; set; }

        public bool IsFromApproveInvoice { get; set; }
    }
}
