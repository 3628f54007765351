/*
 * A response for one service invoice. It holds line items split into five lists by type (time,
 * fixed, material, tasks and expenses), engagement and order details, per-type visibility flags,
 * and totals that are mostly preformatted strings.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ServiceInvoiceDetailsResponse : ResponseBase
    {
        /// <summary>
        /// The constructor creates all five line item lists empty, so callers can iterate any of
        /// them without a null check unless a setter later assigns null.
        /// </summary>
        public ServiceInvoiceDetailsResponse()
        {
            FixedSerivceInvoiceDetailList = new List<LineItem>();
            MaterialSerivceInvoiceDetailList = new List<LineItem>();
            TasksSerivceInvoiceDetailList = new List<LineItem>();
            ExpensesSerivceInvoiceDetailList = new List<LineItem>();
            TimeSerivceInvoiceDetailList = new List<LineItem>();
        }
        public List<LineItem> TimeSerivceInvoiceDetailList { set; get; }
        public List<LineItem> FixedSerivceInvoiceDetailList { set; get; }
        public List<LineItem> MaterialSerivceInvoiceDetailList { set; get; }
        public List<LineItem> TasksSerivceInvoiceDetailList { set; get; }
        public List<LineItem> ExpensesSerivceInvoiceDetailList { set; get; }
        public string EngagementName { set; get; }

        public string ServiceProviderName { set; get; }

        public int EngagementID { set; get; }

        public string EngagementEndDate { set; get; }

        public CustomizedField ServiceInvoiceNumber { set; get; }

        public string POAmount { set; get; }

        public string PurchaseOrderName { set; get; }

        /// <summary>
        /// There is one visibility flag per line item list. Each defaults to false, so a type stays
        /// hidden unless the producer sets its flag.
        /// </summary>
        public bool IsTimeServiceInvoiceTypeVisible { set; get; }

        public bool IsFixedServiceInvoiceTypeVisible { set; get; }

        public bool IsMaterialServiceInvoiceTypeVisible { set; get; }

        public bool IsTaskServiceInvoiceTypeVisible { set; get; }

        public bool IsExpenseServiceInvoiceTypeVisible { set; get; }

        public bool IsEditTrackCodeLinkVisible { set; get; }

        public bool IsServiceInvoiceOperationsVisible { set; get; }

        public bool IsVetoItemLinkVisible { set; get; }

        /// <summary>
        /// The totals are strings, so any arithmetic on them needs parsing first.
        /// </summary>
        public string LineTotal { set; get; }

        public string TotalVetoAmount { set; get; }

        public string TaxTotalAmount { set; get; }

        /// <summary>
        /// TotalApprovedAmount is text while TotalApprovedAmt below is a decimal, and the two are
        /// set independently.
        /// </summary>
        public string TotalApprovedAmount { set; get; }

        public decimal TotalApprovedAmt { set; get; }

        public string MaterialTotalAmount { set; get; }

        public string TaskTotalAmount { set; get; }

        public string FixedTotalAmount { set; get; }

        public string ExpenseTotalAmount { set; get; }

        public string TimeTotalAmount { set; get; }

        /// <summary>
        /// The dates here are strings, so their format is fixed by whoever fills them.
        /// </summary>
        public string SubmittedDate { set; get; }

        public string ExpenseSubTotalAmount { set; get; }

        public bool IsAttachmentSectionVisible { set; get; }
        public string BusinessUnit { set; get; }

    }
}
