/*
 * Shapes for a paged change history of one purchase-order line item. Each POLineItemHistory entry
 * records a column with its old and new values as strings, and the response lists these entries
 * with a ResultCount.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class POLineItemHistory
    {
        public string UserName { get; set; }
        public string ImpersonatedByUser { get; set; }
        public string ColumnName { get; set; }
        public string PostedDateTime { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
        /// <summary>
        /// Each entry carries its own TotalCount, separate from the response's ResultCount; nothing
        /// here keeps them equal.
        /// </summary>
        public int TotalCount { get; set; }
    }

    public class EngagementPOLineItemHistoryRequest : RequestBase
    {
        public int PurchaseOrderLineItemID { get; set; }
        public int OffSet { get; set; }
        public int PageSize { get; set; }
    }

    public class EngagementPOLineItemHistoryResponse : ResponseBase
    {
        private List<POLineItemHistory> _POLineItemHistories;
        public List<POLineItemHistory> POLineItemHistories
        {
            get { return _POLineItemHistories ?? (_POLineItemHistories = new List<POLineItemHistory>()); }
            set { _POLineItemHistories = value; }
        }

        public int ResultCount { get; set; }
    }
}
