/*
 * Holds filter values for invoices and engagement items, title and description text, and sort
 * settings: the sort column, its display text, the order text and a direction flag.
 */
namespace CalbeNex.Models
{
    public class FilterData
    {
        public int InvoicedId { set; get; }

        public string InvoiceNumber { set; get; }

        public int EngagementItemId { set; get; }

        public string Title { set; get; }

        public string Description { set; get; }

        public string SortColumnName { set; get; }

        public string SortColumnText { get; set; }

        public string SortOrderByText { get; set; }

        public bool IsSortInAscendingOrder { set; get; }
    }
}
