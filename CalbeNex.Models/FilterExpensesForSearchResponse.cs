/*
 * Returns one page of expense reports from a search, with the total match count.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class FilterExpensesForSearchResponse : ResponseBase
    {
        public FilterExpensesForSearchResponse()
        {
            ExpenseReports = new List<ExpenseReport>();
        }
        public List<ExpenseReport> ExpenseReports { get; set; }
        /// <summary>
        /// RecordCount is the count of all matches, which can be larger than ExpenseReports.Count
        /// when only one page is returned; it is what paging uses to work out how many pages there
        /// are.
        /// </summary>
        public int RecordCount { get; set; }

    }
}
