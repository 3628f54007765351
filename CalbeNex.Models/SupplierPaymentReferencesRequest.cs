using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// Supplier Payment references request
    /// </summary>
    public class SupplierPaymentReferencesRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets check id
        /// </summary>
        public int CheckID { get; set; }


        /// <summary>
        /// Gets/sets page size
        /// </summary>
        public int PageSize { get; set; }


        /// <summary>
        /// Gets/sets page offset
        /// </summary>
        public int OffSet { get; set; }

        /// <summary>
        /// Gets/sets sort column name
        /// </summary>
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets/sets sort by asc
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }

        /// <summary>
        /// Gets/sets invoice num
        /// </summary>
        public string InvoiceNum { get; set; }

        /// <summary>
        /// Gets/sets invoice amount
        /// </summary>
        public string InvoiceAmount { get; set; }

        /// <summary>
        /// Gets/sets currency code
        /// </summary>
        public string CurrencyCode { get; set; }
    }

    /// <summary>
    /// Supplier payment references response
    /// </summary>
    public class SupplierPaymentReferencesResponse : ResponseBase
    {
        /// <summary>
        /// Supplier payment references 
        /// </summary>
        private List<SupplierPaymentReference> supplierPaymentReferences;

        /// <summary>
        /// Gets/sets Supplier payment references
        /// </summary>
        public List<SupplierPaymentReference> SupplierPaymentReferences
        {
            // Backed by a field so the constructor can seed it, and the setter allows a caller to
            // replace it with any list, including null.
            get { return supplierPaymentReferences; }
            set { supplierPaymentReferences = value; }
        }

        /// <summary>
        /// Seeds an empty list so callers can read RecordCount and iterate the references even when
        /// the reply carries no invoices.
        /// </summary>
        public SupplierPaymentReferencesResponse()
        {
            supplierPaymentReferences = new List<SupplierPaymentReference>();
        }

        /// <summary>
        /// Record count
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// Supplier Payment Reference class
    /// </summary>
    public class SupplierPaymentReference
    {
        /// <summary>
        /// Gets/sets invoice number
        /// </summary>
        public string InvoiceNum { get; set; }

        /// <summary>
        /// Gets/sets invoice amount
        /// </summary>
        public string InvoiceAmount { get; set; }

        /// <summary>
        /// Gets/sets check date
        /// </summary>
        public string CheckDate { get; set; }
    }
}
