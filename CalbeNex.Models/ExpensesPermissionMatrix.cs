/*
 * Holds a single flag for editing expenses, which is false by default.
 */
namespace CalbeNex.Models
{
    public class ExpensesPermissionMatrix
    {
        public bool ExpensesEdit { get; set; }

    }
}
