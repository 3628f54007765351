/*
 * Holds the filter, paging and sort values for an expense approval query as plain settable
 * properties with no logic of their own, extending RequestBase.
 */
using System;

namespace CalbeNex.Models
{
    public class FilterExpensesForApprovalRequest : RequestBase
    {
        #region Grid filters

        public int ApprovalStepID { get; set; }
        public int ExpRptID { get; set; }
        public string Name { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// Both date bounds are nullable, so either can be left null; the int filters cannot be
        /// null and read 0 when unset.
        /// </summary>
        public DateTime? MinCreateDate { get; set; }
        public DateTime? MaxCreateDate { get; set; }
        public string ExpenseReportDesc { get; set; }
        public string ExpStatusDesc { get; set; }
        /// <summary>
        /// Both amounts are held as strings rather than numbers.
        /// </summary>
        public string OrigAmt { get; set; }
        public string WillPayAmt { get; set; }
        public string CurrencyCode { get; set; }

        #endregion

        #region Project and resource filters

        public string ProjectName { get; set; }
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        public string ProjectVersion { get; set; }
        public string ResourceCode { get; set; }

        #endregion

        /// <summary>
        /// Both default to 0 when not assigned.
        /// </summary>
        public int Offset { get; set; }
        public int PageSize { get; set; }

        #region Sorting

        public string SortColumnName { get; set; }
        public string SortColumnText { get; set; }
        public bool IsSortInAscendingOrder { get; set; }

        #endregion       
    }
}
