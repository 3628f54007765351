/*
 * One expense status a list can be filtered by: its ID and its display name.
 */
namespace CalbeNex.Models
{
    public class ExpenseStatus
    {
        public int StatusID { get; set; }
        public string StatusName { get; set; }
    }
}
