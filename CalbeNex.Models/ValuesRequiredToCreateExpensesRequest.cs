/*
 * Asks for the values needed to create or edit an expense on one project, optionally for one
 * vendor.
 */
namespace CalbeNex.Models
{
    public class ValuesRequiredToCreateExpensesRequest : RequestBase
    {
        /// <summary>
        /// Nullable, so a request with no ExpenseID can ask for values to create a new expense.
        /// </summary>
        public int? ExpenseID { get; set; }
        public int ProjectID { get; set; }
        public int? VendorID { get; set; }
    }
}
