using System.Collections.Generic;

namespace CalbeNex.Models
{
    /// <summary>
    /// FilterPayHistoriesRequest
    /// </summary>
    public class FilterPayHistoriesRequest: RequestBase
    {
        /// <summary>
        /// Gets/sets datas for resourceID
        /// </summary>
        public int ResourceID { get; set; }

        /// <summary>
        /// Gets/sets datas for  minPayDate
        /// </summary>
        public System.DateTime? MinPayDate { get; set; }

        /// <summary>
        /// Gets/sets datas for maxPayDate
        /// </summary>
        public System.DateTime? MaxPayDate { get; set; }

        /// <summary>
        ///  Gets/sets datas for isAfterPayDate
        /// </summary>
        public bool IsAfterPayDate { get; set; }

        /// <summary>
        /// Gets/sets datas for checkNumber
        /// </summary>
        public string CheckNumber { get; set; }

        /// <summary>
        /// Gets/sets datas for offset
        /// </summary>
        public int OffSet { get; set; }

        /// <summary>
        /// Gets/sets datas for pageSize
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets/sets datas for isSortInAscendingOrder
        /// </summary>
        public bool IsSortInAscendingOrder { get; set; }

        /// <summary>
        /// Gets/sets datas for sortColumnName
        /// </summary>
        public string SortColumnName { get; set; }

        /// <summary>
        /// Gets/sets client ID
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// Gets/sets min wage value
        /// </summary>
        public string MinWage { get; set; }

        /// <summary>
        /// Gets/sets max wage value
        /// </summary>
        public string MaxWage { get; set; }

        /// <summary>
        /// Gets/sets min expense value
        /// </summary>
        public string MinExpense { get; set; }

        /// <summary>
        /// Gets/sets max sxpense value
        /// </summary>
        public string MaxExpense { get; set; }

        /// <summary>
        /// Gets/sets min pay total value
        /// </summary>
        public string MinPayTotal { get; set; }

        /// <summary>
        /// Gets/sets max pay total
        /// </summary>
        public string MaxPayTotal { get; set; }
    }

    /// <summary>
    /// PayHistoryResponse
    /// </summary>
    public class PayHistoryResponse : ResponseBase
    {
        /// <summary>
        /// Gets/sets datas for PayHistory
        /// </summary>
        public PayHistoryResponse()
        {
            // Starts with an empty list so a reply with no pay history entries still gives callers
            // a list to enumerate rather than null.
            payHistories = new List<PayHistory>();
        }

        #region properties
        
        /// <summary>
        /// Gets/sets datas for ArrayOfPayHistory 
        /// </summary>
        private List<PayHistory> payHistories;
        /// <summary>
        /// Gets/sets datas for ArrayOfPayHistory 
        /// </summary>
        public List<PayHistory> PayHistories
        {
            // The setter accepts null, so a deserializer or caller can still replace the empty
            // list with null; the constructor default only covers the case where nothing is
            // assigned.
            get { return payHistories; }
            set { payHistories = value; }
        }

        /// <summary>
        /// Gets/sets datas for RecordCount
        /// </summary>
        public int RecordCount { get; set; }
        #endregion
    }

    /// <summary>
    /// Pay History
    /// </summary>
    public class PayHistory
    {
        /// <summary>
        /// Gets/sets datas for checkNumber
        /// </summary>
        public int CheckNumber { get; set; }

        /// <summary>
        /// Gets/sets datas for paydate
        /// </summary>
        public string PayDate { get; set; }

        /// <summary>
        /// Gets/sets datas for payTotal 
        /// </summary>
        public string PayTotal { get; set; }

        /// <summary>
        /// Gets/sets datas for wages
        /// </summary>
        public string Wages { get; set; }

        /// <summary>
        /// Gets/sets datas for ultiGenNumber
        /// </summary>
        public string UltiGenNumber { get; set; }

        /// <summary>
        /// Gets/sets datas for earStatementID 
        /// </summary>
        public int EarnStatementID { get; set; }

        /// <summary>
        /// Gets/sets datas for payCurrencyCode
        /// </summary>
        public string PayCurrencyCode { get; set; }

        /// <summary>
        /// Gets/sets expense value
        /// </summary>
        public string Expense { get; set; }

        /// <summary>
        /// Gets/sets client ID
        /// </summary>
        public int? ClientID { get; set; }

        /// <summary>
        /// Gets/sets expense visibility
        /// </summary>
        public bool IsExpenseVisible { get; set; }
    }
}
