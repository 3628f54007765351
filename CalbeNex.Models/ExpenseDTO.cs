/*
 * Request and response shapes for expense approval, saving or submitting an expense report,
 * expense item field setup, mileage, track codes and item validation, plus row and field models.
 * Requests derive from RequestBase and responses from ResponseBase, and a request and its response
 * are linked only by what a caller puts in them. Most collection members are created empty in
 * constructors, so a fresh object can be filled without null checks. Every such property still has
 * a setter that can swap in another list or null. A few members set their value through
 * SetProperty, while the rest are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using CalbeNex.Common.Enums;
#region New Implementation
namespace CalbeNex.Models
{
    /// <summary>
    /// Row model for an expense awaiting approval. The amounts and the creation date are strings,
    /// so any arithmetic or date comparison must parse them first.
    /// </summary>
    public class ExpenseInfo : ModelBase
    {

        public int ApprovalStepID { get; set; }
        public int ExpenseReportID { get; set; }
        public string Name { get; set; }
        public string CreateDate { get; set; }
        public string ExpenseReportDesc { get; set; }
        public string ExpStatusDesc { get; set; }
        public string OrigAmt { get; set; }
        public string WillPayAmt { get; set; }
        public string CurrencyCode { get; set; }
        public string ProjectName { get; set; }
        public string ResourceCode { get; set; }
        public string ProjectVersion { get; set; }
        public string ClientName { get; set; }
        public int? ClientID { get; set; }
        public string BusinessUnit { get; set; }
        public int RequisitionTypeID { get; set; }

        private ApprovalActionType _selectedImageSource;
        /// <summary>
        /// This property sets its backing field by reference through SetProperty, whereas
        /// SelectedActionType below is a plain auto-property. Both hold an ApprovalActionType, but
        /// they are set independently and nothing here keeps them equal.
        /// </summary>
        public ApprovalActionType SelectedImageSource
        {
            get { return _selectedImageSource; }
            set { SetProperty(ref _selectedImageSource, value); }
        }

        public ApprovalActionType SelectedActionType { get; set; }
    }
    /// <summary>
    /// One decision per expense report. ActionID and SelectedActionType are separate fields, so a
    /// sender fills whichever the receiver reads, and nothing here keeps them in step.
    /// </summary>
    public class ExpenseApprovalStep
    {
        public int ApprovalStepID { get; set; }
        public int ExpRptID { get; set; }
        public int ActionID { get; set; }
        public string DeclineReason { get; set; }
        public string ExpenseName { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
    }

    public class ApproveDeclineExpenseRequest : RequestBase
    {
        private List<ExpenseApprovalStep> expenseApprovalSteps;
        public List<ExpenseApprovalStep> ExpenseApprovalSteps
        {
            get { return expenseApprovalSteps; }
            set { expenseApprovalSteps = value; }
        }
        /// <summary>
        /// The step list starts empty so callers can Add to it directly. Assigning the property
        /// later replaces the whole list, and null is accepted.
        /// </summary>
        public ApproveDeclineExpenseRequest()
        {
            expenseApprovalSteps = new List<ExpenseApprovalStep>();
        }
    }

    public class ApproveDeclineExpenseResponse : ResponseBase
    {
        /// <summary>
        /// SuccessIDs comes back as one string, not as a collection of ints.
        /// </summary>
        public string SuccessIDs { get; set; }
    }

    public class GetResourcesToFilterExpenseForApprovalRequest : RequestBase
    { 
    }

    public class GetResourcesToFilterExpenseForApprovalResponse : ResponseBase
    {
        private List<string> resourceNames { get; set; }
        /// <summary>
        /// The constructor creates the list, so ResourceNames reads and writes the same instance
        /// until a caller replaces it.
        /// </summary>
        public GetResourcesToFilterExpenseForApprovalResponse()
        {
            resourceNames = new List<string>();
        }
        public List<string> ResourceNames
        {
            get { return resourceNames; }
            set { resourceNames = value; }
        }
    }

    /// <summary>
    /// Groups what one expense entry step needs: details, lookup data for saving or submitting, the
    /// selected report and item, and permission flags. There is no constructor, so every reference
    /// starts null and every flag starts false.
    /// </summary>
    public class ExpenseEntryParamter
    {
        public ExpenseDetailsResponse ExpenseDetailData { get; set; }
        public ValuesRequiredToCreateExpensesResponse DataForSaveOrSubmit { get; set; }
        public bool IsEditable { get; set; }
        public ExpenseReport SelectedExpenseReport { get; set; }
        public ExpenseItemInfo ExpenseItemEntry { get; set; }
        public bool IsApprovable { get; set; }
        public bool IsEditExpensesPermissionMatrix { get; set; }
    }

    public class SaveOrSubmitExpenseReportRequest : RequestBase
    {

        /// <summary>
        /// _expenseReport is never initialized here, so ExpenseReport stays null until assigned.
        /// The three lists are created in the constructor instead.
        /// </summary>
        private ExpenseReport _expenseReport;
        private List<ExpenseItemInfo> _expenseItems;
        private List<ExpenseItemInfo> _deletedExpenseItems;
        private List<AttachmentInfo> _attachments;
        /// <summary>
        /// customFields is a public field and also the backing store of ExpenseCustomFields, so a
        /// write through either name is seen through the other. It is initialized at its
        /// declaration, not in the constructor.
        /// </summary>
        public List<UserDefinedFields> customFields = new List<UserDefinedFields>();

        public ExpenseReport ExpenseReport
        {
            get { return _expenseReport; }
            set { _expenseReport = value; }
        }

        public List<ExpenseItemInfo> ExpenseItems
        {
            get { return _expenseItems; }
            set { _expenseItems = value; }
        }

        /// <summary>
        /// Deleted items travel in their own list, apart from ExpenseItems. This class does not
        /// check that an item appears in only one of the two lists.
        /// </summary>
        public List<ExpenseItemInfo> DeletedExpenseItems
        {
            get
            {
                return _deletedExpenseItems;
            }
            set
            {
                _deletedExpenseItems = value;
            }
        }

        public List<AttachmentInfo> Attachments
        {
            get { return _attachments; }
            set { _attachments = value; }
        }

        public List<UserDefinedFields> ExpenseCustomFields
        {
            get
            {
                return customFields;
            }
            set
            {
                customFields = value;
            }
        }

        public bool IsSubmit { get; set; }
        public int OrgLevelID { get; set; }
        public int ProjectID { get; set; }
        public int ClientID { get; set; }
        public int ContactID { get; set; }
        public int ActionTypeID { get; set; }
        public bool IsEditRequest { get; set; }
        /// <summary>
        /// Nullable, so the request can carry no approval manager, and that is distinct from an ID
        /// of zero.
        /// </summary>
        public int? ApprovalManagerId { get; set; }

        /// <summary>
        /// Only the item, deleted-item and attachment lists are created here. The report stays
        /// null, and the custom-field list already exists from its field initializer.
        /// </summary>
        public SaveOrSubmitExpenseReportRequest()
        {
            _expenseItems = new List<ExpenseItemInfo>();
            _deletedExpenseItems = new List<ExpenseItemInfo>();
            _attachments = new List<AttachmentInfo>();
        }
    }

    public class SaveOrSubmitExpenseReportResponse : ResponseBase
    {
        public int ExpenseReportID { get; set; }
        public SaveOrSubmitExpenseReportResponse()
        {
        }
    }

    public class RejectWaitingForApprovalExpenseForEditRequest : RequestBase
    {
        public int ExpRptID { get; set; }
        public int UserID { get; set; }
    }
    public class RejectWaitingForApprovalExpenseForEditResponse : ResponseBase
    {
    }

    public class ExpenseItemFieldsRequest : RequestBase
    {
        public int ExpenseTypeId { get; set; }

        public int ClientID { get; set; }

        public int ProjectID { get; set; }
    }

    public class ExpenseItemFieldsResponse : ResponseBase
    {
        private Dictionary<string, List<DropDownItem>> userDefinedDropDown;
        private List<Fields> expenseItemFields;
        public Dictionary<string, List<DropDownItem>> UserDefinedDropDown
        {
            get
            {
                return userDefinedDropDown;
            }
            set
            {
                userDefinedDropDown = value;
            }
        }

        public List<Fields> ExpenseItemFields
        {
            get
            {
                return expenseItemFields;
            }
            set
            {
                expenseItemFields = value;
            }
        }

        /// <summary>
        /// Both collections start empty. UserDefinedDropDown keys use default case-sensitive
        /// comparison, and adding a key twice with Add throws.
        /// </summary>
        public ExpenseItemFieldsResponse()
        {
            expenseItemFields = new List<Fields>();
            userDefinedDropDown = new Dictionary<string, List<DropDownItem>>();
        }
    }

    /// <summary>
    /// One configurable expense field. FieldName is the only member with logic of its own.
    /// </summary>
    public class Fields : ModelBase
    {
        private string _fieldName = string.Empty;

        public int FieldID { get; set; }
        /// <summary>
        /// The getter returns a camel-cased view of the name while the setter stores it exactly as
        /// given, so a read after a write can differ. Null or empty reads as empty, and names of
        /// one or two characters come back unchanged. Longer names get their first character
        /// lower-cased: "Amount" reads as "amount", "ID" stays "ID", and "URL" reads as "uRL".
        /// </summary>
        public string FieldName
        {
            get
            {
                if (string.IsNullOrEmpty(_fieldName))
                {
                    return string.Empty;
                }

                if (_fieldName.Length <= 2)
                {
                    return _fieldName;
                }

                // Substring(1, Length - 1) is the whole tail after the first character. The length
                // guard above limits this branch to names of three or more characters.
                return _fieldName.Substring(0, 1).ToLower() + _fieldName.Substring(1, _fieldName.Length - 1);
            }
            set { _fieldName = value; }
        }
        public int ObjectID { get; set; }
        public int DDListID { get; set; }
        public int ControlID { get; set; }
        public int ValidationID { get; set; }
        public int MaxLength { get; set; }
        public int MinLength { get; set; }
        public int? ClientID { get; set; }
        public int? ObjectSubTypeID { get; set; }
        public int? ObjectSubTypeID2 { get; set; }
        public bool Modifiable { get; set; }
        public int? CompareFieldID { get; set; }

        private string _defaultValue;
        /// <summary>
        /// DefaultValue is set through SetProperty, unlike Caption and Required, which are plain
        /// auto-properties.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { SetProperty(ref _defaultValue, value); }
        }
        public string Caption { get; set; }
        public bool Required { get; set; }
        public string DisplayFieldName { get; set; }
    }

    public class MileageRateAndDistanceUnitsForMileageTypeRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public int ExpenseItemTypeID { get; set; }

        /// <summary>
        /// Nullable, so a request can leave the expense date unset rather than sending
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? ExpenseDate { get; set; }
    }

    public class MileageRateAndDistanceUnitsForMileageTypeResponse : ResponseBase
    {
        public ExpenseItemInfo ExpenseItem { get; set; }
    }

    public class AssignedTrackCodesRequest : RequestBase
    {
        public int ProjectID { get; set; }
        public int ClientID { get; set; }
        public int ExpenseItemTypeID { get; set; }
        public int OrgLevelID { get; set; }
    }

    public class AssignedTrackCodesResponse : ResponseBase
    {
        public List<SelectListItem> TrackCodes { get; set; }

        /// <summary>
        /// TrackCodes starts as an empty list, so a response with no codes reads as empty rather
        /// than null unless the setter replaces it.
        /// </summary>
        public AssignedTrackCodesResponse()
        {
            TrackCodes = new List<SelectListItem>();
        }

        public bool IsTrackCodeClientSpeicifc { get; set; }
    }

    public class GetAssignedTrackCodesByTimesheetIDRequest : RequestBase
    {
        public int TimesheetID { get; set; }
    }

    public class GetAssignedTrackCodesByTimesheetIDResponse : ResponseBase
    {
        public List<SelectListItem> TrackCodes { get; set; }

        public GetAssignedTrackCodesByTimesheetIDResponse()
        {
            TrackCodes = new List<SelectListItem>();
        }
    }

    public class UpdateExpenseWillPayAmountRequest : RequestBase
    {
        private ExpenseItemInfo expenseItem;

        public ExpenseItemInfo ExpenseItem
        {
            get { return expenseItem; }
            set { expenseItem = value; }
        }
        /// <summary>
        /// A fresh request already holds a new ExpenseItemInfo, so ExpenseItem is non-null. The
        /// amount to pay travels as its own WillPayAmount string next to the item.
        /// </summary>
        public UpdateExpenseWillPayAmountRequest()
        {
            expenseItem = new ExpenseItemInfo();
        }

        public string WillPayAmount { get; set; }
        public string ModificationReason { get; set; }
        /// <summary>
        /// Nullable, so leaving out a track code is distinct from sending zero.
        /// </summary>
        public int? TrackCodeID { get; set; }
        public int ContactID { get; set; }
    }

    public class UpdateExpenseWillPayAmountResponse : ResponseBase
    {
    }

    public class ValidateExpenseItemRequest : RequestBase
    {
        private ExpenseItemInfo expenseItem;
        public int ProjectID { get; set; }

        public ExpenseItemInfo ExpenseItem
        {
            get { return expenseItem; }
            set { expenseItem = value; }
        }

        /// <summary>
        /// As with the will-pay request, a fresh request already holds an empty ExpenseItemInfo to
        /// fill.
        /// </summary>
        public ValidateExpenseItemRequest()
        {
            expenseItem = new ExpenseItemInfo();
        }

    }

    public class ValidateExpenseItemResponse : ResponseBase
    {
        public ExpenseItemInfo ExpenseItem { get; set; }
        /// <summary>
        /// ConversionRate comes back as a string and needs parsing before any arithmetic.
        /// </summary>
        public string ConversionRate { get; set; }
    }

    public class CustomizedField
    {
        public bool IsVisible { get; set; }
        public bool IsModify { get; set; }
        public bool IsRequired { get; set; }
        public string DefaultValue { get; set; }
        public string Caption { get; set; }
        public string FieldValue { get; set; }
    }

    /// <summary>
    /// An error is a resource key plus values for its placeholders. ReplacePlaceHolderValues is not
    /// initialized and stays null until assigned.
    /// </summary>
    public class Error
    {
        public string ErrorMessageResourceKey { get; set; }
        public string ErrorDescription { get; set; }
        public List<string> ReplacePlaceHolderValues { get; set; }
        public bool IsSuccess { get; set; }
    }

    /// <summary>
    /// IsValid is stored rather than derived from Errors, so whoever fills this object must keep
    /// the flag consistent with the list. Errors also starts null.
    /// </summary>
    public class ValidationErrors
    {
        public List<Error> Errors { get; set; }
        public bool IsValid { get; set; }
    }

    /// <summary>
    /// Per-client field configuration. Caption01 through Caption05 sit beside a single Caption, and
    /// the visibility flags are independent booleans with no combined rule here.
    /// </summary>
    public class FieldsManagement
    {
        public int Id { get; set; }
        public int MelbetoFMID { get; set; }
        public int ObjectID { get; set; }
        public int FieldID { get; set; }
        public int ClientID { get; set; }
        public string Caption01 { get; set; }
        public string Caption02 { get; set; }
        public string Caption03 { get; set; }
        public string Caption04 { get; set; }
        public string Caption05 { get; set; }
        public string DefaultValue { get; set; }
        public bool Visible { get; set; }
        public bool Modify { get; set; }
        public bool Required { get; set; }
        public bool VisibleToAdmin { get; set; }
        public bool VisibleToManager { get; set; }
        public bool VisibleToSupplier { get; set; }
        public bool TriggerApprovalWorkflow { get; set; }
        public int RecordType { get; set; }
        public int SharedFieldId { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int ObjectSubTypeID { get; set; }
        public bool Modifiable { get; set; }
        public bool RequireInDraftStatus { get; set; }
        /// <summary>
        /// These are non-nullable DateTime values, so they read as DateTime.MinValue when never
        /// set.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// Nothing in this class ties the outer IsValid to ValidationErrors.IsValid, and
        /// ValidationErrors starts null.
        /// </summary>
        public ValidationErrors ValidationErrors { get; set; }
        public int UserPreferredLanguageID { get; set; }
        public int UserPreferredCNLanguageID { get; set; }
        public bool IsValid { get; set; }
    }
}
#endregion
