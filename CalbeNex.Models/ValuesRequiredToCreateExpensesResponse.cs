/*
 * Returns everything the expense entry form needs for one project: dropdown options for types,
 * periods and currencies, the custom fields for track codes and expenses, project and currency
 * details, and the settings that decide what the user may do. The constructor fills every list
 * with an empty one. ExpenseControlProperties and ApprovalManager are not created and stay null
 * until assigned.
 */
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ValuesRequiredToCreateExpensesResponse : ResponseBase
    {
        /// <summary>
        /// Only the five lists are created here; both object properties are not.
        /// </summary>
        public ValuesRequiredToCreateExpensesResponse()
        {
            ExpenseTypes = new List<SelectListItem>();
            TimeEndingPeriods = new List<SelectListItem>();
            Currencies = new List<SelectListItem>();
            TrackCodeUserDefinedFields = new List<UserDefinedFields>();
            ExpenseUserDefinedFields = new List<UserDefinedFields>();
        }
        public int ClientID { get; set; }
        public int OrgLevelID { get; set; }
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        /// <summary>
        /// PayCurrencySymbol and PayCurrencyCode describe the pay currency, apart from
        /// CurrencyCode.
        /// </summary>
        public string PayCurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public string ProjectVersion { get; set; }
        public string ClientName { get; set; }
        public List<SelectListItem> ExpenseTypes { get; set; }
        public List<SelectListItem> TimeEndingPeriods { get; set; }
        public List<SelectListItem> Currencies { get; set; }
        public List<UserDefinedFields> TrackCodeUserDefinedFields { get; set; }
        public List<UserDefinedFields> ExpenseUserDefinedFields { get; set; }
        public string DisclaimerText { get; set; }
        public string PayCurrencyCode { get; set; }
        /// <summary>
        /// ProjectClassID is a string here, not an int like the other IDs.
        /// </summary>
        public string ProjectClassID { get; set; }

        /// <summary>
        /// Project dates come as preformatted strings.
        /// </summary>
        public string ProjStartDate { get; set; }
        public string ProjEndDate { get; set; }
        public bool CanUserSubmitExpenseReport { get; set; }
        public bool CanUserSaveExpenseReport { get; set; }
        public bool IsExpenseTrackCodeRequired { get; set; }
        public bool IsAddTrackCode { get; set; }
        public bool IsAssignTrackCode { get; set; }
        public bool EnableAssigningTimesheetTrackcodeToExpense { get; set; }
        /// <summary>
        /// Sent beside IsAddTrackCode and IsAssignTrackCode; nothing in this class ties it to them.
        /// </summary>
        public bool ShouldDisplayTrackcodeOption { get; set; }
        public bool ISResourceRejectedOrTerminated { get; set; }

        public ControlProperties ExpenseControlProperties { get; set; }
        /// <summary>
        /// A CustomizedField wrapper rather than a plain ID, unlike the nullable ApprovalManagerId
        /// on ExpenseDetailsResponse.
        /// </summary>
        public CustomizedField ApprovalManager { get; set; }
        /// <summary>
        /// A nullable bool, so besides true and false it can be null when the sender does not say.
        /// </summary>
        public bool? ExpenseApprovalRequired { get; set; }
    }
}
