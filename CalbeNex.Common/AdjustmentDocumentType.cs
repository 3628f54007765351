namespace CalbeNex.Common
{
    /// <summary>
    /// Contains the constants need for the AdjustmentDocumentType(Invoice,Expense,Timesheet)
    /// </summary>
    public class AdjustmentDocumentType
    {
        /// <summary>
        /// Invoice Document Type
        /// </summary>
        public const string INVOICE = "I";

        /// <summary>
        /// Expense Document Type
        /// </summary>
        public const string EXPENSE = "E";

        /// <summary>
        /// Timesheet Document Type
        /// </summary>
        public const string TIMESHEET = "T";
    }
}
