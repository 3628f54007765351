/*
 * Holds the bounds of an invoice search: text matches on numbers and description, and min/max
 * pairs for amount and for three kinds of dates. It also holds a status list and the paging and
 * sort settings.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Filters and pages the supplier's invoices.
    /// </summary>
    public class VendorInvoiceRequest : RequestBase
    {
        public int ContactID { get; set; }
        public int VendorID { get; set; }
        public string InvoiceNum { get; set; }
        public string SupplierInvoiceNum { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The amount bounds are strings, unlike the date bounds.
        /// EntryTextValidation.ValidateMaxMin can check such a pair of culture-written numbers
        /// before they are sent.
        /// </summary>
        public string MinAmount { get; set; }
        public string MaxAmount { get; set; }
        /// <summary>
        /// Each date bound is nullable, so either end of a range can be left unset.
        /// </summary>
        public DateTime? MinInvoiceDate { get; set; }
        public DateTime? MaxInvoiceDate { get; set; }
        public DateTime? MinEstimatedDueDate { get; set; }
        public DateTime? MaxEstimatedDueDate { get; set; }
        public DateTime? MinPeriodEndingDate { get; set; }
        public DateTime? MaxPeriodEndingDate { get; set; }
        public List<Statuses> Statuses { get; set; }
        /// <summary>
        /// Offset and PageSize are plain ints with no range checks here.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }
        public string SortColumnName { get; set; }
        public bool IsSortInAscendingOrder { get; set; }
    }
}
