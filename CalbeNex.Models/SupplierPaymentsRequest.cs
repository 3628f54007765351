using System;
using System.Collections.Generic;
namespace CalbeNex.Models
{
    /// <summary>
    /// SupplierPaymentsResponse response
    /// </summary>
    public class SupplierPaymentsResponse : ResponseBase
    {
        /// <summary>
        /// Gets/sets List of supplier payments
        /// </summary>
        public List<SupplierPayment> SupplierPayments { get; set; }

        /// <summary>
        /// Same empty-list default as the other list responses, so binding a page with no payments
        /// does not need a null check.
        /// </summary>
        public SupplierPaymentsResponse()
        {
            // A payload that omits the list leaves this empty list in place, while one that sends
            // an explicit null replaces it through the public setter.
            SupplierPayments = new List<SupplierPayment>();
        }

        /// <summary>
        /// Record count
        /// </summary>
        public int RecordCount { get; set; }
    }

    /// <summary>
    /// Supplier Payments request
    /// </summary>
    public class SupplierPaymentsRequest : RequestBase
    {
        /// <summary>
        /// Gets/sets contact id
        /// </summary>
        public int ContactID { get; set; }

        /// <summary>
        /// Gets/sets check number
        /// </summary>
        public string CheckNum { get; set; }

        /// <summary>
        /// Gets/sets min check date
        /// </summary>
        public DateTime? MinCheckDate { get; set; }

        /// <summary>
        /// Gets/sets max check date 
        /// </summary>
        public DateTime? MaxCheckDate { get; set; }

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
        /// Gets/sets check id
        /// </summary>
        public int CheckID { get; set; }

        /// <summary>
        /// Gets/sets currency code
        /// </summary>
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Gets/sets client id
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets client name
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Gets/sets vendor id
        /// </summary>
        public int VendorID { get; set; }

        /// <summary>
        /// Gets/sets min checkAmount
        /// </summary>
        public string MinCheckAmount { get; set; }

        /// <summary>
        /// Gets/sets max checkAmount
        /// </summary>
        public string MaxCheckAmount { get; set; }
    }

    /// <summary>
    /// Supplier Payment class
    /// </summary>
    public class SupplierPayment
    {
        /// <summary>
        /// Gets/sets check id
        /// </summary>
        public int CheckID { get; set; }
        /// <summary>
        /// Gets/sets check number
        /// </summary>
        public string CheckNum { get; set; }
        /// <summary>
        /// Gets/sets CheckDate
        /// </summary>
        public string CheckDate { get; set; }
        /// <summary>
        /// Gets/sets CheckAmount
        /// </summary>
        public string CheckAmount { get; set; }
        /// <summary>
        /// Gets/sets Curreney code
        /// </summary>
        public string CurrencyCode { get; set; }
        /// <summary>
        /// Gets/sets client id
        /// </summary>
        public int ClientID { get; set; }
        /// <summary>
        /// Gets/sets client name
        /// </summary>
        public string ClientName { get; set; }
    }
}
