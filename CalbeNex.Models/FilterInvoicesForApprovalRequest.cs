/*
 * Filter, sort and paging criteria for invoices awaiting approval. The amount bounds are strings,
 * each paired with its own FilterByMinInvoiceAmount or FilterByMaxInvoiceAmount flag. The invoice
 * date bounds are nullable, so either end of that range can be left open. The four
 * ConsolidationLevel strings match the four levels held on InvoiceInfo.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterInvoicesForApprovalRequest: RequestBase
    {
        public int PageSize { get; set; }
        public int Offset { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
        public string SortColumnName { get; set; }
        public string InvoiceNumber { get; set; }
        public bool FilterByMinInvoiceAmount { get; set; }
        public bool FilterByMaxInvoiceAmount { get; set; }
        public string MinInvoiceAmount { get; set; }
        public string MaxInvoiceAmount { get; set; }
        public string ConsolidationLevel1 { get; set; }
        public string ConsolidationLevel2 { get; set; }
        public string ConsolidationLevel3 { get; set; }
        public string ConsolidationLevel4 { get; set; }
        public DateTime? MinConsolidatedInvoiceDate { get; set; }
        public DateTime? MaxConsolidatedInvoiceDate { get; set; }
        public int DivisionID { get; set; }
        public int OrgLevelID { get; set; }
        public bool IsFromFilter { get; set; }
    }
}
