/*
 * A response with a lazily created collection of invoice activity rows, CustomizedField summary
 * amounts and a total record count.
 */
namespace CalbeNex.Models
{
    public class ServiceInvoiceActivitListResponse : ResponseBase
    {
        private System.Collections.ObjectModel.ObservableCollection<ServiceInvoiceActivityRes> _ServiceInvoiceActivity;
        public System.Collections.ObjectModel.ObservableCollection<ServiceInvoiceActivityRes> ServiceInvoiceActivity
        {
            // The getter creates the collection on first read, so it never returns null. Assigning
            // null and then reading again yields a fresh empty collection, not the old items.
            get
            {
                return _ServiceInvoiceActivity ?? (_ServiceInvoiceActivity = new System.Collections.ObjectModel.ObservableCollection<ServiceInvoiceActivityRes>());
            }
            set
            {
                this._ServiceInvoiceActivity = value;
            }
        }

        public CustomizedField Invoiced { set; get; }

        public CustomizedField Approved { set; get; }

        public CustomizedField AmountPendingaproval { set; get; }

        public CustomizedField Availableinvoice { set; get; }

        public CustomizedField AmountRejected { set; get; }

        public CustomizedField ApproveExpanse { set; get; }

        public CustomizedField ExpenseCap { set; get; }

        /// <summary>
        /// This count is set independently of the collection's size.
        /// </summary>
        public int RecordCount { get; set; }
    }
}
