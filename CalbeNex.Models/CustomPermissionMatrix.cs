namespace CalbeNex.Models
{
    /// <summary>
    /// Which modules the user's custom role opens, with the finer matrix of each.
    /// </summary>
    public class CustomPermissionMatrix
    {
        /// <summary>
        /// One flag per module; the matrix properties below cover only some modules.
        /// </summary>
        public bool EngagementAllowed { get; set; }
        public bool ExpenseAllowed { get; set; }
        public bool InvoiceAllowed { get; set; }
        public bool ManageSubmissionAllowed { get; set; }
        public bool ManagedProjectAllowed { get; set; }
        public bool ProjectAllowed { get; set; }
        public bool SARequisitionAllowed { get; set; }
        public bool ServiceInvoiceAllowed { get; set; }
        public bool TimesheetAllowed { get; set; }
        /// <summary>
        /// Only five modules carry a finer matrix here; Invoice, ManageSubmission, ManagedProject
        /// and Project have only their flag. Each matrix is a reference and can be null if absent.
        /// </summary>
        public EngPermissionMatrix EngPermissionMatrix { get; set; }
        public ExpensesPermissionMatrix ExpensesPermissionMatrix { get; set; }
        public TimesheetsPermissionMatrix TimesheetsPermissionMatrix { get; set; }
        public SAPermissionMatrix SAPermissionMatrix { get; set; }
        public ServiceInvoicesPermissionMatrix ServiceInvoicesPermissionMatrix { get; set; }
    }
}
