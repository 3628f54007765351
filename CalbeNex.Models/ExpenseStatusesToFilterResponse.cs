/*
 * Returns the expense statuses a user can filter the expense list by.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ExpenseStatusesToFilterResponse : ResponseBase
    {
        /// <summary>
        /// Filled with an empty list by the constructor, so the list starts empty rather than null.
        /// </summary>
        private List<ExpenseStatus> expenseStatuses;
        public ExpenseStatusesToFilterResponse()
        {
            expenseStatuses = new List<ExpenseStatus>();
        }
        public List<ExpenseStatus> ExpenseStatuses
        {
            get { return expenseStatuses; }
            // Stores whatever it is given, null included.
            set { expenseStatuses = value; }
        }
    }
}
