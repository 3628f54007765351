/*
 * Returns one expense report with its items, its deleted items, its custom fields and the settings
 * that decide what the user may do with it. The item, deleted-item and custom-field lists live in
 * private fields that the constructor fills with empty lists, so they start empty rather than
 * null. ExpenseReport and ExpenseControlProperties are not created here and stay null until
 * assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ExpenseDetailsResponse : ResponseBase
    {
        private List<ExpenseItemInfo> expenseItems;
        private List<ExpenseItemInfo> _deletedExpenseItems;
        private List<UserDefinedFields> customFields;

        /// <summary>
        /// ManagedProject is the only object property created here; ExpenseReport and
        /// ExpenseControlProperties are not.
        /// </summary>
        public ExpenseDetailsResponse()
        {
            expenseItems = new List<ExpenseItemInfo>();
            _deletedExpenseItems = new List<ExpenseItemInfo>();
            customFields = new List<UserDefinedFields>();
            ManagedProject = new ManagedProject();
        }
        public ExpenseReport ExpenseReport { get; set; }
        /// <summary>
        /// The setter stores whatever it is given, including null, so the empty list from the
        /// constructor only holds until a caller replaces it.
        /// </summary>
        public List<ExpenseItemInfo> ExpenseItems
        {
            get { return expenseItems; }
            set { expenseItems = value; }
        }

        /// <summary>
        /// Kept apart from ExpenseItems so items removed in the editor can still be sent back; the
        /// setter also accepts null.
        /// </summary>
        public List<ExpenseItemInfo> DeletedExpenseItems
        {
            get { return _deletedExpenseItems; }
            set { _deletedExpenseItems = value; }
        }

        /// <summary>
        /// Exposed under a different name from its customFields backing field.
        /// </summary>
        public List<UserDefinedFields> ExpenseCustomFields
        {
            get { return customFields; }
            set { customFields = value; }
        }
        public string ApprovalManagerName { get; set; }
        public string ProjectVersion { get; set; }
        public string ResourceCode { get; set; }
        public int ProjectStatusID { get; set; }
        /// <summary>
        /// Project dates come as strings, so their format is whatever the sender put in them.
        /// </summary>
        public string ProjectStartDate { get; set; }
        public string ProjectEndDate { get; set; }
        public int EnrollStatusID { get; set; }
        public bool IsExpenseTrackCodeRequired { get; set; }
        public bool EnableAssigningTimesheetTrackcodeToExpense { get; set; }
        public bool IsAssignTrackCode { get; set; }
        public bool IsAddTrackCode { get; set; }
        public bool CanUserSubmitExpenseReport { get; set; }
        public bool CanUserSaveExpenseReport { get; set; }
        /// <summary>
        /// Nullable, unlike ProjectStatusID and EnrollStatusID, so a missing report status is null
        /// rather than zero.
        /// </summary>
        public int? ExpenseReportStatusID { get; set; }
        public string ExpenseReportStatusDesc { get; set; }
        public string ClientName { get; set; }
        public bool ISResourceRejectedOrTerminated { get; set; }
        /// <summary>
        /// The total is a preformatted string, not a number.
        /// </summary>
        public string TotalWillPayAmtPayCurrency { get; set; }
        public ControlProperties ExpenseControlProperties { get; set; }
        public ManagedProject ManagedProject { get; set; }
        public string BusinessUnit { get; set; }
        /// <summary>
        /// Nullable, so a report with no approval manager carries null.
        /// </summary>
        public int? ApprovalManagerId { get; set; }
    }
}
