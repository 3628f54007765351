/*
 * Holds ExpenseInfo results in an observable collection, plus a separate RecordCount.
 */
using System.Collections.ObjectModel;

namespace CalbeNex.Models
{
    public class FilterExpensesForApprovalResponse : ResponseBase
    {
        ObservableCollection<ExpenseInfo> expenses;

        public FilterExpensesForApprovalResponse()
        {
            // Starts empty, so Expenses stays non-null unless its setter assigns null.
            expenses = new ObservableCollection<ExpenseInfo>();
        }

        public ObservableCollection<ExpenseInfo> Expenses
        {
            get { return expenses; }
            set { expenses = value; }
        }

        public int RecordCount { get; set; }

    }
}
