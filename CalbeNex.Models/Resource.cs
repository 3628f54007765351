namespace CalbeNex.Models
{
    /// <summary>
    /// A resource (worker) a timesheet or expense is entered for.
    /// </summary>
    public class Resource
    {
        public int ResourceID { get; set; }
        public string ResourceName { get; set; }
        public int? VendorID { get; set; }
        /// <summary>
        /// Set by the resource list: true when the list was opened for an expense.
        /// </summary>
        public bool IsFromExpense { get; set; }
    }
}
