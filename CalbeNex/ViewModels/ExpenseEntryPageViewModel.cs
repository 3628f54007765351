/*
 * Drives the page for adding, editing, viewing or approving a single item of an expense report.
 * The constructor copies the navigation parameter into fields and decides which footer buttons and
 * editors appear. It then either fetches the field layout for the open item's type or builds only
 * the footer until a type is picked. Field definitions from the host service are rendered into a
 * Grid built in code, and each editor writes its text back into the matching Fields.DefaultValue,
 * so that list holds the user's input at save time. The pickers for expense type, end date, track
 * code and drop-down fields share one ListView, one item template and one SelectedItemCommand, all
 * routed by the tabSelected code that LoadCommonList records. Saving copies the field values onto
 * a new ExpenseItemInfo by reflection, validates locally and then on the server, swaps the item
 * into the report's list and saves the whole report, restoring the list if that save fails.
 */
#region namespace refferences
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.Forms;
#endregion
namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Expense entry page view model
    /// </summary>
    /// <seealso cref="CalbeNex.ViewModels.BaseExpenseViewModel" />
    public class ExpenseEntryPageViewModel : BaseExpenseViewModel
    {
        /// <summary>
        /// The is edit expenses permission matrix
        /// </summary>
        private bool isEditExpensesPermissionMatrix = true;

        #region "private Variables"
        /// <summary>The selected expense item</summary>
        private ExpenseEntryParamter selectedExpenseItem;

        /// <summary>The expense detail object</summary>
        private ExpenseDetailsResponse expenseDetailObj;

        /// <summary>The selected expense reportobj</summary>
        private ExpenseReport selectedExpenseReportobj;

        /// <summary>The mileage data</summary>
        private ExpenseItemInfo mileageData;

        /// <summary>The tab selected</summary>
        private int tabSelected;

        /// <summary>The expense type identifier</summary>
        private int expenseTypeID;

        /// <summary>The row identifier</summary>
        private int rowID;

        /// <summary>The expense date</summary>
        private const string ExpenseDateConst = "expensedt";

        /// <summary>The expense original amount</summary>
        private const string ExpenseOriginalAmount = "origamt";

        /// <summary>The expense mileage rate</summary>
        private const string ExpenseMileageRate = "mileagerate";

        /// <summary>The expense distance units</summary>
        private const string ExpenseDistanceUnits = "distanceunits";

        /// <summary>The expense distance</summary>
        private const string ExpenseDistance = "distance";

        /// <summary>The expense tolls</summary>
        private const string ExpenseTolls = "tolls";

        /// <summary>The expense business name</summary>
        private const string ExpenseBusinessName = "businessname";

        /// <summary>The expense attendees</summary>
        private const string ExpenseAttendees = "attendees";

        /// <summary>The expense bussiness purpose</summary>
        private const string ExpenseBussinessPurpose = "businesspurpose";

        /// <summary>The expense origamt pay currency</summary>
        private const string ExpenseOrigamtPayCurrency = "origamtpaycurrency";

        /// <summary>The expense currencycode</summary>
        private const string Expensecurrencycode = "currencycode";

        /// <summary>The methods udf identifier</summary>
        private string udfMethodSelected;
        #endregion

        #region “public Variables”    
        /// <summary>The previous expense item object</summary>
        private ExpenseItemInfo _previousExpenseItemObj;

        /// <summary>The expense type name</summary>
        private string _expenseTypeName;

        /// <summary>The track code identifier</summary>
        private int? _trackCodeID;

        /// <summary>The track code</summary>
        private string _trackCode;

        /// <summary>The selected track code</summary>
        private SelectListItem _selectedTrackCode;

        /// <summary>The is editable</summary>
        private bool _isEditable;

        /// <summary>The is visible delete</summary>
        private bool _isVisibleDelete;

        /// <summary>The is visible save</summary>
        private bool _isVisibleSave;

        /// <summary>The is approvable</summary>
        private bool _isApprovable;

        /// <summary>The data for saveor submitobj</summary>
        private ValuesRequiredToCreateExpensesResponse _dataForSaveOrSubmitobj;

        /// <summary>The expense type list</summary>
        private List<SelectListItem> _expenseTypeList;

        /// <summary>The selected expense type</summary>
        private SelectListItem _selectedExpenseType;

        /// <summary>The expense item fields</summary>
        private List<Fields> _expenseItemFields;

        /// <summary>The user defined drop down</summary>
        private Dictionary<string, List<DropDownItem>> _userDefinedDropDown;

        /// <summary>The entry trackcode list</summary>
        private List<SelectListItem> _entryTrackcodeList;

        /// <summary>The selected end date</summary>
        private SelectListItem _selectedEndDate;

        /// <summary>The will pay amount</summary>
        private string _willPayAmount;

        /// <summary>The modify reason</summary>
        private string _modifyReason;

        /// <summary>The business name</summary>
        private string _businessName;

        /// <summary>The attendees</summary>
        private string _attendees;

        /// <summary>The business purpose</summary>
        private string _businessPurpose;

        /// <summary>The mileage rate</summary>
        private string _mileageRate;

        /// <summary>The distance units</summary>
        private string _distanceUnits;

        /// <summary>The distance</summary>
        private string _distance;

        /// <summary>The tolls</summary>
        private string _tolls;

        /// <summary>The original amount for mileage</summary>
        private string _originalAmountForMileage;

        /// <summary>The expense amount</summary>
        private string _expenseAmount;

        /// <summary>The currency code selected</summary>
        private DropDownItem _currencyCodeSelected;

        /// <summary>The currency code</summary>
        private string _currencyCode;

        /// <summary>The expense entry grid</summary>
        private Grid _expenseEntryGrid;

        /// <summary>The footer buttons content</summary>
        private Grid _footerButtonsContent;

        /// <summary>The common list view</summary>
        private ListView _commonListView;

        /// <summary>The expense item grid</summary>
        private Grid _expenseItemGrid;

        /// <summary>The expense will pay amount grid</summary>
        private Grid _expenseWillPayAmountGrid;

        /// <summary>The clear command</summary>
        private ICommand _clearCommand;

        /// <summary>The expense type selected command</summary>
        private ICommand _expenseTypeSelectedCommand;

        /// <summary>The selected item command</summary>
        private ICommand _selectedItemCommand;

        /// <summary>The select end date command</summary>
        private ICommand _selectEndDateCommand;

        /// <summary>The track code command</summary>
        private ICommand _trackCodeCommand;

        /// <summary>The update will pay amount command</summary>
        private ICommand _updateWillPayAmountCommand;

        /// <summary>The save expense command</summary>
        private ICommand _saveExpenseCommand;

        /// <summary>The delete expense command</summary>
        private ICommand _deleteExpenseCommand;

        /// <summary>The uDF code tap command</summary>
        private Command<string> _uDFCodeTapCommand;
        #endregion

        #region "Property Binding"
        /// <summary>Gets or sets the previous expense item object.</summary>
        /// <value>The previous expense item object.</value>
        public ExpenseItemInfo PreviousExpenseItemObj
        {
            // Holds the existing item being edited, viewed or approved, and is null when a new
            // item is being added. Many branches test it together with ExpItemTypeID ==
            // expenseTypeID, so that saved values are shown only while the chosen type still
            // matches the saved one; after a type change the field defaults are used instead.
            get { return _previousExpenseItemObj; }
            set { SetProperty(ref _previousExpenseItemObj, value); }
        }

        /// <summary>Gets or sets the name of the expense type.</summary>
        /// <value>The name of the expense type.</value>
        public string ExpenseTypeName
        {
            // Text shown in the expense-type drop-down. ValidateSaveExpense treats an empty value
            // as no type chosen. HandleClearCommand empties only this text, so expenseTypeID keeps
            // its last value until another type is picked.
            get { return _expenseTypeName; }
            set { SetProperty(ref _expenseTypeName, value); }
        }

        /// <summary>Gets or sets the track code identifier.</summary>
        /// <value>The track code identifier.</value>
        public int? TrackCodeID
        {
            // Nullable because an item may carry no track code. UpdateExpenseWillPayAmount sends
            // null in its place whenever the shown track code is empty or is still the localized
            // placeholder.
            get { return _trackCodeID; }
            set { SetProperty(ref _trackCodeID, value); }
        }

        /// <summary>Gets or sets the track code.</summary>
        /// <value>The track code.</value>
        public string TrackCode
        {
            // Display text of the track-code entry. AddTrackCodeInGrid sets it to the localized
            // "SelectWithDots" text when nothing is chosen, and both validation and the will-pay
            // update compare against that same resource, so all three must use the same key.
            get { return _trackCode; }
            set { SetProperty(ref _trackCode, value); }
        }

        /// <summary>Gets or sets the selected track code.</summary>
        /// <value>The selected track code.</value>
        public SelectListItem SelectedTrackCode
        {
            get { return _selectedTrackCode; }
            set
            {
                try
                {
                    // A null value is ignored, so the previous selection, text and ID stay as they
                    // were when the list's SelectedItem binding pushes null.
                    if (value != null)
                    {
                        SetProperty(ref _selectedTrackCode, value);
                        TrackCode = value.Text;
                        // The ID is only refreshed when Text is non-empty. Convert.ToInt32 turns a
                        // Value of "42" into 42. A non-numeric Value throws after TrackCode has
                        // already been updated; the catch below logs it and leaves TrackCodeID at
                        // its old value.
                        if (!string.IsNullOrEmpty(value.Text))
                        {
                            TrackCodeID = Convert.ToInt32(value.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>Gets or sets a value indicating whether this instance is editable.</summary>
        /// <value><c>true</c> if this instance is editable; otherwise, <c>false</c>.</value>
        public bool IsEditable
        {
            get { return _isEditable; }
            set { SetProperty(ref _isEditable, value); }
        }

        /// <summary>Gets or sets a value indicating whether this instance is visible delete.</summary>
        /// <value><c>true</c> if this instance is visible delete; otherwise, <c>false</c>.</value>
        public bool IsVisibleDelete
        {
            get { return _isVisibleDelete; }
            set { SetProperty(ref _isVisibleDelete, value); }
        }

        /// <summary>Gets or sets a value indicating whether this instance is visible save.</summary>
        /// <value><c>true</c> if this instance is visible save; otherwise, <c>false</c>.</value>
        public bool IsVisibleSave
        {
            get { return _isVisibleSave; }
            set { SetProperty(ref _isVisibleSave, value); }
        }

        /// <summary>Gets or sets a value indicating whether this instance is approvable.</summary>
        /// <value><c>true</c> if this instance is approvable; otherwise, <c>false</c>.</value>
        public bool IsApprovable
        {
            get { return _isApprovable; }
            set { SetProperty(ref _isApprovable, value); }
        }

        /// <summary>Gets or sets the data for saveor submitobj.</summary>
        /// <value>The data for saveor submitobj.</value>
        public ValuesRequiredToCreateExpensesResponse DataForSaveOrSubmitobj
        {
            get { return _dataForSaveOrSubmitobj; }
            set { SetProperty(ref _dataForSaveOrSubmitobj, value); }
        }

        /// <summary>Gets or sets the expense type list.</summary>
        /// <value>The expense type list.</value>
        public List<SelectListItem> ExpenseTypeList
        {
            get { return _expenseTypeList; }
            set { SetProperty(ref _expenseTypeList, value); }
        }

        /// <summary>Gets or sets the type of the selected expense.</summary>
        /// <value>The type of the selected expense.</value>
        public SelectListItem SelectedExpenseType
        {
            // The getter never hands out null: on first read it creates an empty SelectListItem.
            // For this reason ValidateSaveExpense has to look at ExpenseTypeName to tell whether a
            // type was really chosen.
            get { return _selectedExpenseType ?? (_selectedExpenseType = new SelectListItem()); }
            set
            {
                try
                {
                    // Choosing a type also sets the display name and the private expenseTypeID,
                    // which the field, mileage, track-code and save requests read. A non-numeric
                    // Value throws in Convert.ToInt32 after the name is set, and the catch only
                    // logs it.
                    if (value != null)
                    {
                        SetProperty(ref _selectedExpenseType, value);
                        ExpenseTypeName = value.Text;
                        expenseTypeID = Convert.ToInt32(value.Value);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        /// <summary>Gets or sets the expense item fields.</summary>
        /// <value>The expense item fields.</value>
        public List<Fields> ExpenseItemFields
        {
            // Created on demand, then replaced by the server's list in GetExpenseItemData. The
            // editors update Fields.DefaultValue in place, so by save time these entries carry
            // what the user typed, toggled or picked.
            get { return _expenseItemFields ?? (_expenseItemFields = new List<Fields>()); }
            set { SetProperty(ref _expenseItemFields, value); }
        }

        /// <summary>Gets or sets the user defined drop down.</summary>
        /// <value>The user defined drop down.</value>
        public Dictionary<string, List<DropDownItem>> UserDefinedDropDown
        {
            // Maps a field name to its options. LoadCommonList(8) picks the entry whose
            // lower-cased key equals the tapped field's lower-cased name; when no key matches, the
            // list opens with a null ItemsSource.
            get { return _userDefinedDropDown ?? (_userDefinedDropDown = new Dictionary<string, List<DropDownItem>>()); }
            set { SetProperty(ref _userDefinedDropDown, value); }
        }

        /// <summary>Gets or sets the entry trackcode list.</summary>
        /// <value>The entry trackcode list.</value>
        public List<SelectListItem> EntryTrackcodeList
        {
            // Filled by both track-code requests. When a request fails, the list is cleared in
            // place, which works even before any reply because the getter creates an empty list on
            // first use.
            get { return _entryTrackcodeList ?? (_entryTrackcodeList = new List<SelectListItem>()); }
            set { SetProperty(ref _entryTrackcodeList, value); }
        }

        /// <summary>Gets or sets the selected end date.</summary>
        /// <value>The selected end date.</value>
        public SelectListItem SelectedEndDate
        {
            get { return _selectedEndDate; }
            set
            {
                // Bound to the end-date list's SelectedItem; null is ignored.
                // GetTrackCodeFromTimesheetIdEndDate later converts its Value to the integer
                // timesheet ID that it sends.
                if (value != null)
                {
                    SetProperty(ref _selectedEndDate, value);
                }
            }
        }

        /// <summary>Gets or sets the will pay amount.</summary>
        /// <value>The will pay amount.</value>
        public string WillPayAmount
        {
            get { return _willPayAmount; }
            // The filtered text is sent unchanged as WillPayAmount by UpdateExpenseWillPayAmount;
            // it is never parsed as a number in this class.
            set { SetNumericProperty(ref _willPayAmount, value.AllowNumeric()); }
        }

        /// <summary>Gets or sets the modify reason.</summary>
        /// <value>The modify reason.</value>
        public string ModifyReason
        {
            get { return _modifyReason; }
            set { SetProperty(ref _modifyReason, value); }
        }

        /// <summary>Gets or sets the name of the business.</summary>
        /// <value>The name of the business.</value>
        public string BusinessName
        {
            get { return _businessName; }
            set
            {
                SetProperty(ref _businessName, value);
                // The name is stored even when it is too long. The dialog is only a warning and
                // appears only once the report exists (ExpRptID above 0). ValidateSaveExpense
                // repeats the 150-character check and is what blocks the save.
                if (value != null && value.Length > 150 && selectedExpenseReportobj.ExpRptID > 0)
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("EXP_BUSINESS_NAME_LENGTH_VALIDATION"), "");
                }
            }
        }

        /// <summary>Gets or sets the attendees.</summary>
        /// <value>The attendees.</value>
        public string Attendees
        {
            get { return _attendees; }
            set
            {
                // Values over 30 characters, and null, are dropped instead of stored, so the
                // property keeps its last accepted text. For example, a 31st typed character
                // leaves Attendees at its 30-character value.
                if (value != null && value.Length <= 30)
                {
                    SetProperty(ref _attendees, value);
                }
            }
        }

        /// <summary>Gets or sets the business purpose.</summary>
        /// <value>The business purpose.</value>
        public string BusinessPurpose
        {
            get { return _businessPurpose; }
            set
            {
                // Same pattern with a 4000-character limit. Because null is rejected too, loading
                // a saved item whose purpose is null leaves the earlier value in place.
                if (value != null && value.Length <= 4000)
                {
                    SetProperty(ref _businessPurpose, value);
                }
            }
        }

        /// <summary>Gets or sets the mileage rate.</summary>
        /// <value>The mileage rate.</value>
        public string MileageRate
        {
            get { return _mileageRate; }
            set { SetProperty(ref _mileageRate, value); }
        }

        /// <summary>Gets or sets the distance units.</summary>
        /// <value>The distance units.</value>
        public string DistanceUnits
        {
            get { return _distanceUnits; }
            set { SetProperty(ref _distanceUnits, value); }
        }

        /// <summary>Gets or sets the distance.</summary>
        /// <value>The distance.</value>
        public string Distance
        {
            get { return _distance; }
            set
            {
                SetNumericProperty(ref _distance, value.AllowNumeric());
                // mileageData is non-null only after a mileage lookup has succeeded for the
                // current type, so for other types typing a distance never touches
                // OriginalAmountForMileage.
                if (mileageData != null)
                {
                    // Recomputes the mileage total from rate × distance + tolls whenever mileage
                    // data is loaded. Example: rate 0.5, distance 120, tolls 4 gives 64.0.
                    // MileageRate must already hold a parseable number, because Convert.ToDecimal
                    // throws on text and the exception is not caught here.
                    OriginalAmountForMileage = (Convert.ToDecimal(MileageRate) * (!string.IsNullOrEmpty(value) ? Convert.ToDecimal(value) : 0) + (!string.IsNullOrEmpty(Tolls) ? Convert.ToDecimal(Tolls) : 0)).ToString();
                    OriginalAmountForMileage = string.Format("{0:0.00}", OriginalAmountForMileage);
                }
            }
        }

        /// <summary>Gets or sets the tolls.</summary>
        /// <value>The tolls.</value>
        public string Tolls
        {
            get { return _tolls; }
            set
            {
                SetNumericProperty(ref _tolls, value.AllowNumeric());
                // Mirrors the Distance setter but rounds the total to two decimals. Rate 0.5,
                // distance 101 and tolls 3.456 give 50.5 + 3.456 = 53.956, stored as "53.96".
                // Math.Round on decimal rounds halves to even, so a total of 1.005 becomes 1.00.
                if (mileageData != null)
                {
                    OriginalAmountForMileage = Math.Round((Convert.ToDecimal(MileageRate) * (!string.IsNullOrEmpty(Distance) ? Convert.ToDecimal(Distance) : 0) + (!string.IsNullOrEmpty(value) ? Convert.ToDecimal(value) : 0)), 2).ToString();
                }
            }
        }

        /// <summary>Gets or sets the original amount for mileage.</summary>
        /// <value>The original amount for mileage.</value>
        public string OriginalAmountForMileage
        {
            get { return _originalAmountForMileage; }
            // Holds the mileage total. For mileage types with loaded rate data, SaveExpenseItem
            // copies this value into OrigAmt in place of the amount typed into the entry.
            set { SetNumericProperty(ref _originalAmountForMileage, value.AllowNumeric()); }
        }

        /// <summary>Gets or sets the expense amount.</summary>
        /// <value>The expense amount.</value>
        public string ExpenseAmount
        {
            get { return _expenseAmount; }
            set
            {
                // Null comes in from the entry's binding when the field is first shown.
                if (value == null || value.Length <= 30)
                {
                    // Input longer than 30 characters is ignored, so the amount keeps its last
                    // accepted text. Accepted text is filtered before it is stored.
                    SetNumericProperty(ref _expenseAmount, value.AllowNumeric());
                }
            }
        }

        /// <summary>Gets or sets the currency code selected.</summary>
        /// <value>The currency code selected.</value>
        public DropDownItem CurrencyCodeSelected
        {
            get { return _currencyCodeSelected; }
            set
            {
                // A null selection is ignored. A chosen item also pushes its Value into
                // CurrencyCode, whose own setter then rejects an empty code.
                if (value != null)
                {
                    SetProperty(ref _currencyCodeSelected, value);
                    CurrencyCode = value.Value;
                }
            }
        }

        /// <summary>Gets or sets the currency code.</summary>
        /// <value>The currency code.</value>
        public string CurrencyCode
        {
            get { return _currencyCode; }
            set
            {
                // Null or empty codes are ignored, so CurrencyCode always keeps the last non-empty
                // code it was given.
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _currencyCode, value);
                }
            }
        }

        /// <summary>Gets or sets the expense entry grid.</summary>
        /// <value>The expense entry grid.</value>
        public Grid ExpenseEntryGrid
        {
            get { return _expenseEntryGrid; }
            set { SetProperty(ref _expenseEntryGrid, value); }
        }

        /// <summary>Gets or sets the footer buttons content.</summary>
        /// <value>The footer buttons content.</value>
        public Grid FooterButtonsContent
        {
            // Created on demand so the page can bind to it before LoadFooterButton replaces it
            // with the real footer.
            get { return _footerButtonsContent ?? (_footerButtonsContent = new Grid()); }
            set { SetProperty(ref _footerButtonsContent, value); }
        }

        /// <summary>Gets or sets the common list view.</summary>
        /// <value>The common list view.</value>
        public ListView CommonListView
        {
            // LoadCommonList replaces this with a new ListView each time a picker opens; the
            // instance created here only serves reads made before the first picker.
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>Gets or sets the expense item grid.</summary>
        /// <value>The expense item grid.</value>
        public Grid ExpenseItemGrid
        {
            get { return _expenseItemGrid; }
            set { SetProperty(ref _expenseItemGrid, value); }
        }

        /// <summary>Gets or sets the expense will pay amount grid.</summary>
        /// <value>The expense will pay amount grid.</value>
        public Grid ExpenseWillPayAmountGrid
        {
            get { return _expenseWillPayAmountGrid; }
            set { SetProperty(ref _expenseWillPayAmountGrid, value); }
        }

        /// <summary>Gets or sets the clear command.</summary>
        /// <value>The clear command.</value>
        public ICommand ClearCommand
        {
            // Clear taps pass a field key; HandleClearCommand acts only on the expense-type and
            // track-code keys.
            get { return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand)); }
            set { _clearCommand = value; }
        }

        /// <summary>Gets or sets the expense type selected command.</summary>
        /// <value>The expense type selected command.</value>
        public ICommand ExpenseTypeSelectedCommand
        {
            get
            {
                // Opens the expense-type list (option 6). CanExecute returns false while IsBusy is
                // set, which blocks a second picker during a request.
                return _expenseTypeSelectedCommand ?? (_expenseTypeSelectedCommand = new Command(obj =>
                {
                    try
                    {
                        LoadCommonList(6);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }                    
                }, _ => !IsBusy));
            }

            set { _expenseTypeSelectedCommand = value; }
        }

        /// <summary>Gets or sets the selected item command.</summary>
        /// <value>The selected item command.</value>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command<object>(obj =>
                {
                    try
                    {
                        // tabSelected was recorded by the LoadCommonList call that opened the
                        // list, so a tap is handled according to which list is showing. For lists
                        // 6, 1 and 3 the chosen item reaches this view model through the
                        // SelectedItem bindings; list 8 has no such binding, so its item is read
                        // from the event args.
                        switch (tabSelected)
                        {
                            case 6:
                                // Expense type picked: fetch the field layout for the new
                                // expenseTypeID, then close the picker.
                                GetExpenseItemData();
                                AppNavigationService.GoBack();                                
                                break;
                            case 1:
                                // End date picked: nothing is popped here. The request's callback
                                // opens the track-code list (option 3) for that timesheet, so a
                                // second picker page lands on top of the first.
                                GetTrackCodeFromTimesheetIdEndDate();
                                break;
                            case 3:
                                // When track codes come from a timesheet, two picker pages are
                                // open (end date, then track codes), so it goes back twice;
                                // otherwise once.
                                if (DataForSaveOrSubmitobj.EnableAssigningTimesheetTrackcodeToExpense)
                                {
                                    AppNavigationService.GoBack();
                                }

                                AppNavigationService.GoBack();
                                break;
                            case 8:
                                // obj is the ItemTappedEventArgs forwarded by the
                                // EventToCommandBehavior, and its Item is the tapped DropDownItem
                                // from the UserDefinedDropDown list.
                                var item = obj as ItemTappedEventArgs;
                                SelectedUFValueUpdate(item.Item as DropDownItem);
                                AppNavigationService.GoBack();
                                break;
                            default:                                
                                AppNavigationService.GoBack();                                
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set { _selectedItemCommand = value; }
        }

        /// <summary>Gets or sets the select end date command.</summary>
        /// <value>The select end date command.</value>
        public ICommand SelectEndDateCommand
        {
            get
            {
                return _selectEndDateCommand ?? (_selectEndDateCommand = new Command(obj =>
                {
                    try
                    {
                        // Used as the track-code tap command when track codes come from a
                        // timesheet: the end-date list (option 1) is shown first.
                        LoadCommonList(1);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set { _selectEndDateCommand = value; }
        }

        /// <summary>Gets or sets the track code command.</summary>
        /// <value>The track code command.</value>
        public ICommand TrackCodeCommand
        {
            get
            {
                return _trackCodeCommand ?? (_trackCodeCommand = new Command(obj =>
                {
                    try
                    {
                        // Fetches the assigned track codes; the list is opened from the service
                        // callback, not here.
                        LoadTrackCodeRequest();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }                    
                }, _ => !IsBusy));
            }

            set { _trackCodeCommand = value; }
        }

        /// <summary>Gets or sets the update will pay amount command.</summary>
        /// <value>The update will pay amount command.</value>
        public ICommand UpdateWillPayAmountCommand
        {
            get
            {
                return _updateWillPayAmountCommand ?? (_updateWillPayAmountCommand = new Command(() =>
                {
                    try
                    {
                        // Only wired to the Update button that AddWillPayAmount adds when will-pay
                        // editing is allowed.
                        UpdateExpenseWillPayAmount();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }                    
                }));
            }

            set { _updateWillPayAmountCommand = value; }
        }

        /// <summary>Gets or sets the save expense command.</summary>
        /// <value>The save expense command.</value>
        public ICommand SaveExpenseCommand
        {
            get
            {
                return _saveExpenseCommand ?? (_saveExpenseCommand = new Command(obj =>
                {
                    try
                    {
                        // Logs anything that escapes SaveExpenseItem, which also has its own catch
                        // that clears IsBusy.
                        SaveExpenseItem();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set { _saveExpenseCommand = value; }
        }

        /// <summary>Gets or sets the delete expense command.</summary>
        /// <value>The delete expense command.</value>
        public ICommand DeleteExpenseCommand
        {
            get
            {
                return _deleteExpenseCommand ?? (_deleteExpenseCommand = new Command(obj =>
                {
                    try
                    {
                        // Asks for confirmation first; the report is only saved after the user
                        // confirms.
                        DeleteExpenseItem();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set { _deleteExpenseCommand = value; }
        }

        /// <summary>Gets or sets the uDF code tap command.</summary>
        /// <value>The uDF code tap command.</value>
        public Command<string> UDFCodeTapCommand
        {
            get
            {
                return _uDFCodeTapCommand ?? (_uDFCodeTapCommand = new Command<string>(obj =>
                {
                    try
                    {
                        // The tapped field's lower-cased name is remembered so
                        // SelectedUFValueUpdate knows which Fields entry gets the picked value.
                        udfMethodSelected = obj;
                        LoadCommonList(8, obj);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set { _uDFCodeTapCommand = value; }
        }
        #endregion

        /// <summary>Initializes a new instance of the <see cref="ExpenseEntryPageViewModel" /> class.</summary>
        /// <param name="expenseEntryParamter">The expense entry paramter.</param>
        public ExpenseEntryPageViewModel(ExpenseEntryParamter expenseEntryParamter)
        {
            try
            {
                // The parameter must carry the detail data, the report and the save/submit data;
                // later code dereferences expenseDetailObj and selectedExpenseReportobj without
                // null checks.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Expense_Items");
                selectedExpenseItem = expenseEntryParamter;
                expenseDetailObj = selectedExpenseItem.ExpenseDetailData;
                selectedExpenseReportobj = selectedExpenseItem.SelectedExpenseReport;
                DataForSaveOrSubmitobj = selectedExpenseItem.DataForSaveOrSubmit;
                IsApprovable = selectedExpenseItem.IsApprovable;
                IsEditable = selectedExpenseItem.IsEditable;
                // For an existing item, its values are copied into the bound properties and
                // expenseTypeID is taken from it. That ID then decides below whether the field
                // layout is fetched at once.
                if (selectedExpenseItem.ExpenseItemEntry != null)
                {
                    PreviousExpenseItemObj = selectedExpenseItem.ExpenseItemEntry;
                    SetDataForEditOrViewExpenseItem();
                }

                // Only for user type 2 is the permission flag read from the parameter; every other
                // user keeps the default true.
                if ((UserSession.CurrentUserInfo.UserTypeID) == 2)
                {
                    isEditExpensesPermissionMatrix = selectedExpenseItem.IsEditExpensesPermissionMatrix;
                }

                // Must run after PreviousExpenseItemObj is assigned, because Delete is shown only
                // when an item is open.
                SetPageProperties();
                if (DataForSaveOrSubmitobj != null)
                {
                    ExpenseTypeList = DataForSaveOrSubmitobj.ExpenseTypes;
                }

                // Builds the outer grid before any fields exist. AddExpenseItemsInGrid later
                // places the field grid in row 1, and AddWillPayAmount uses row 2.
                LoadExpenseEntrGrid();
                // With a known type (editing or viewing), the fields are fetched and the footer is
                // built inside that callback. For a new item only the footer is built now, and the
                // fields come after a type is picked.
                if (expenseTypeID > 0)
                {
                    GetExpenseItemData();
                }
                else
                {
                    LoadFooterButton();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>Sets the data for edit or view expense item.</summary>
        private void SetDataForEditOrViewExpenseItem()
        {
            try
            {
                // A null ExpItemTypeID becomes 0, which the constructor then treats like a new
                // item with no type.
                expenseTypeID = PreviousExpenseItemObj.ExpItemTypeID.GetValueOrDefault();
                ExpenseTypeName = PreviousExpenseItemObj.ExpItemDesc;
                TrackCodeID = PreviousExpenseItemObj.TrackCodeID;
                TrackCode = PreviousExpenseItemObj.TrackCodeName;
                // Rebuilding the selection from the saved name and ID keeps the picker, TrackCode
                // and TrackCodeID in step through the SelectedTrackCode setter.
                SelectedTrackCode = new SelectListItem { Text = PreviousExpenseItemObj.TrackCodeName, Value = PreviousExpenseItemObj.TrackCodeID.ToString() };
                // Distance and Tolls are set while mileageData is still null, so their setters do
                // not try to recompute the mileage total at this point.
                Distance = PreviousExpenseItemObj.Distance;
                DistanceUnits = PreviousExpenseItemObj.DistanceUnits;
                Tolls = PreviousExpenseItemObj.Tolls;
                MileageRate = PreviousExpenseItemObj.MileageRate;
                // Both the mileage total and ExpenseAmount start from the saved OrigAmt; which one
                // the screen binds depends on whether mileage data is loaded later.
                OriginalAmountForMileage = PreviousExpenseItemObj.OrigAmt;
                WillPayAmount = PreviousExpenseItemObj.WillPayAmt;
                ModifyReason = PreviousExpenseItemObj.ModificationReason;
                ExpenseAmount = PreviousExpenseItemObj.OrigAmt;
                // The BusinessName setter may warn here if the saved name is over 150 characters
                // and the report exists. Attendees and BusinessPurpose silently keep their old
                // values when the saved ones are null or over their limits.
                BusinessName = PreviousExpenseItemObj.BusinessName;
                Attendees = PreviousExpenseItemObj.Attendees;
                BusinessPurpose = PreviousExpenseItemObj.BusinessPurpose;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>Sets the page properties.</summary>
        private void SetPageProperties()
        {
            // Approvers get no Save or Delete from here. Editors get Save, plus Delete when an
            // existing item is open. Both flags start false, so when no branch matches only Cancel
            // appears.
            if (!IsApprovable)
            {
                // Editing is granted when the report's controls show the edit button, or when the
                // report has not been saved yet (ExpRptID 0).
                if (IsEditable && expenseDetailObj != null && expenseDetailObj.ExpenseControlProperties.EditButtonVisibility || IsEditable && expenseDetailObj.ExpenseReport.ExpRptID == 0)
                {
                    IsEditable = true;
                    IsVisibleDelete = PreviousExpenseItemObj != null;
                    IsVisibleSave = true;
                }
            }
        }

        /// <summary>Handles the clear command.</summary>
        /// <param name="fieldName">Name of the field.</param>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                // Keys match the CommandParameter values of the two drop-downs; any other key does
                // nothing. Only display text is cleared, so the stored IDs stay, and validation
                // then fails on the empty text.
                switch (fieldName)
                {
                    case "expensetype":
                        ExpenseTypeName = string.Empty;
                        break;
                    case "expensetrackcode":
                        TrackCode = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region API

        /// <summary>Gets the expense item data.</summary>
        private void GetExpenseItemData()
        {
            // rowID and mileageData are reset before the rebuild, so a type change starts the
            // field grid at row 0 with no mileage rate left from the previous type.
            GetExpenseItem(r =>
            {
                ExpenseItemFields = r.ExpenseItemFields;
                UserDefinedDropDown = r.UserDefinedDropDown;
                rowID = 0;
                mileageData = null;
                // For these six type IDs a second request fetches the mileage rate and distance
                // units, and the grid is built only once that reply arrives; every other type
                // builds its grid straight away.
                if (expenseTypeID == 16 || expenseTypeID == 89 || expenseTypeID == 79 || expenseTypeID == 90 || expenseTypeID == 87 || expenseTypeID == 88)
                {
                    string expenseDate = string.Empty;
                    if (ExpenseItemFields.Count > 0)
                    {
                        if (ExpenseItemFields.Select(x => x.FieldName.ToLower() == ExpenseDateConst).Any())
                        {
                            // The date sent for the mileage lookup is the project start date, the
                            // same default the date picker shows for a new item's expense date.
                            expenseDate = DataForSaveOrSubmitobj.ProjStartDate;
                        }
                    }

                    GetExpenseItemForMileage(expenseDate, responseMileage =>
                    {
                        mileageData = responseMileage.ExpenseItem;
                        AddExpenseItemsInGrid();
                    });
                }
                else
                {
                    AddExpenseItemsInGrid();
                }

                // For non-mileage types this runs after AddExpenseItemsInGrid, so Save and Delete
                // flags cleared while building read-only rows are already reflected in the footer.
                LoadFooterButton();
            });
        }

        /// <summary>Gets the expense item.</summary>
        /// <param name="callBack">The call back.</param>
        private void GetExpenseItem(Action<ExpenseItemFieldsResponse> callBack)
        {
            // The busy guard drops a request while another is running. IsBusy is cleared in the
            // callback's finally, whether or not the reply succeeded.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            var req = new ExpenseItemFieldsRequest
            {
                ExpenseTypeId = expenseTypeID,
                ClientID = UserSession.CurrentUserInfo.ClientID,
                ProjectID = expenseDetailObj.ExpenseReport.ProjID,
                LoggedonUser = UserSession.LoggedonUser
            };
            // Only successful replies reach callBack. A failed reply is shown to the user, the
            // callback is skipped, and the current grid stays as it was.
            ServiceCaller.CallHostService<ExpenseItemFieldsRequest, ExpenseItemFieldsResponse>(req, "GetExpenseItemFieldsRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        callBack(response);
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>Gets the expense item for mileage.</summary>
        /// <param name="ExpenseDate">The expense date.</param>
        /// <param name="callBack">The call back.</param>
        private void GetExpenseItemForMileage(string ExpenseDate, Action<MileageRateAndDistanceUnitsForMileageTypeResponse> callBack)
        {
            // This request neither checks nor sets IsBusy but clears it when the reply arrives, so
            // it relies on the caller's busy state. A date string that Convert.ToDateTime cannot
            // parse throws before the request is sent.
            var req = new MileageRateAndDistanceUnitsForMileageTypeRequest
            {
                ExpenseItemTypeID = expenseTypeID,
                ProjectID = expenseDetailObj.ExpenseReport.ProjID,
                LoggedonUser = UserSession.LoggedonUser,
                ExpenseDate = Convert.ToDateTime(ExpenseDate)
            };

            ServiceCaller.CallHostService<MileageRateAndDistanceUnitsForMileageTypeRequest, MileageRateAndDistanceUnitsForMileageTypeResponse>(req, "GetMileageRateAndDistanceUnitsForMileageTypeRequest", r =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        callBack(r);
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>Loads the track code request.</summary>
        private void LoadTrackCodeRequest()
        {
            // The track-code list opens whether or not the request succeeds; after a failure it
            // opens empty, following the error message.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // ClientID and OrgLevelID are taken from the save/submit data, unlike GetExpenseItem,
            // which takes ClientID from the user session.
            AssignedTrackCodesRequest request = new AssignedTrackCodesRequest()
            {
                ExpenseItemTypeID = expenseTypeID,
                ClientID = DataForSaveOrSubmitobj.ClientID,
                ProjectID = expenseDetailObj.ExpenseReport.ProjID,
                LoggedonUser = UserSession.LoggedonUser,
                OrgLevelID = DataForSaveOrSubmitobj.OrgLevelID
            };
            ServiceCaller.CallHostService<AssignedTrackCodesRequest, AssignedTrackCodesResponse>(request, "GetAssignedTrackCodesRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        EntryTrackcodeList = response.TrackCodes;
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                        EntryTrackcodeList.Clear();
                    }

                    LoadCommonList(3);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>Gets the track code from timesheet identifier end date.</summary>
        private void GetTrackCodeFromTimesheetIdEndDate()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Without a chosen end date, timesheet ID 0 is sent.
            var request = new GetAssignedTrackCodesByTimesheetIDRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                TimesheetID = SelectedEndDate != null ? Convert.ToInt32(SelectedEndDate.Value) : 0,
            };
            ServiceCaller.CallHostService<GetAssignedTrackCodesByTimesheetIDRequest, GetAssignedTrackCodesByTimesheetIDResponse>(request, "GetAssignedTrackCodesByTimesheetIDRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        EntryTrackcodeList = response.TrackCodes;
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                        EntryTrackcodeList.Clear();
                    }

                    // As with LoadTrackCodeRequest, the track-code list opens on success or
                    // failure; this is the second picker page that case 3 of SelectedItemCommand
                    // later pops.
                    LoadCommonList(3);

                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>Updates the expense will pay amount.</summary>
        private void UpdateExpenseWillPayAmount()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // The open item is sent as it is, with the new amount, reason and track code as
            // separate fields. The local item is not changed; the detail page reloads from the
            // server on success.
            UpdateExpenseWillPayAmountRequest request = new UpdateExpenseWillPayAmountRequest()
            {
                ExpenseItem = PreviousExpenseItemObj,
                WillPayAmount = WillPayAmount,
                ModificationReason = ModifyReason,
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                TrackCodeID = TrackCodeID
            };
            // The track code is sent as null when nothing real is selected, using the same
            // placeholder test as ValidateSaveExpense.
            if (SelectedTrackCode == null || string.IsNullOrEmpty(TrackCode) || TrackCode == CultureUtility.GetResxNameByValue("SelectWithDots"))
            {
                request.TrackCodeID = null;
            }

            ServiceCaller.CallHostService<UpdateExpenseWillPayAmountRequest, UpdateExpenseWillPayAmountResponse>(request, "UpdateExpenseWillPayAmountRequest", r =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        // On success the detail page registered as "expensedetailpage" is
                        // refreshed and its secondary tab command re-run before this page is
                        // popped. The cast requires that page's BindingContext to be an
                        // ExpenseDetailPageViewModel.
                        var expReport = ((ExpenseDetailPageViewModel)AppNavigationService.GetCurrentPage("expensedetailpage").BindingContext);
                        expReport.SetExpenseInitialDetails(selectedExpenseReportobj);
                        expReport.SecondaryTabCommand.Execute(null);
                        AppNavigationService.GoBack();
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        #region Save Expense

        /// <summary>Saves the expense item.</summary>
        private void SaveExpenseItem()
        {
            ExpenseItemInfo newExpensItems;

            try
            {
                // Flow: copy field values onto a fresh item, validate locally, then on the server,
                // merge the server's item back, swap it into the report's list, save the whole
                // report, and undo the swap if the save fails.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;

                // Only type, description and track code come from view-model properties here; the
                // rest is filled from the field definitions below.
                newExpensItems = new ExpenseItemInfo()
                {
                    ExpItemTypeID = expenseTypeID,
                    ExpItemDesc = ExpenseTypeName,
                    TrackCodeID = TrackCodeID,
                    TrackCodeName = TrackCode
                };

                // Each field's DefaultValue, kept current by the editors, is written onto the
                // ExpenseItemInfo property whose name matches FieldName ignoring case. Single
                // throws when zero or several properties match, so every server field name must
                // map to exactly one property.
                foreach (Fields item in ExpenseItemFields)
                {
                    {
                        // Control type 11 is the date picker, so its text is turned into a
                        // DateTime below; all other controls store their text as is.
                        if (item.ControlID != 11)
                        {
                            // A currency-code field sets the currency, expense currency and pay
                            // currency to the same code.
                            if (item.FieldName.ToLower() == Expensecurrencycode)
                            {
                                newExpensItems.CurrencyCode = item.DefaultValue;
                                newExpensItems.ExpCurrencyCode = item.DefaultValue;
                                newExpensItems.PayCurrencyCode = item.DefaultValue;
                            }

                            // Business name, attendees and purpose are read from the view-model
                            // properties that their entries are bound to.
                            if (item.FieldName.ToString().ToLower() == ExpenseBusinessName)
                            {
                                newExpensItems.BusinessName = BusinessName;
                            }

                            if (item.FieldName.ToString().ToLower() == ExpenseAttendees)
                            {
                                newExpensItems.Attendees = Attendees;
                            }

                            if (item.FieldName.ToString().ToLower() == ExpenseBussinessPurpose)
                            {
                                newExpensItems.BusinessPurpose = BusinessPurpose;
                            }

                            if (item.FieldName.ToString().ToLower() != ExpenseOrigamtPayCurrency
                                ||
                                item.FieldName.ToString().ToLower() != ExpenseBusinessName
                                ||
                                item.FieldName.ToString().ToLower() != ExpenseAttendees
                                ||
                                item.FieldName.ToString().ToLower() != ExpenseBussinessPurpose
                                )
                            {
                                newExpensItems.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).SetValue(newExpensItems, item.DefaultValue);
                            }
                        }
                        else
                        {
                            // An empty date text becomes DateTime.MinValue. A null DefaultValue is
                            // not equal to string.Empty, but Convert.ToDateTime(null) also returns
                            // DateTime.MinValue; any other text is parsed with the current
                            // culture.
                            newExpensItems.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).SetValue(newExpensItems, item.DefaultValue != string.Empty ? Convert.ToDateTime(item.DefaultValue) : DateTime.MinValue);
                        }
                    }
                }

                // For mileage types with loaded rate data, the typed distance and tolls, the rate
                // and the computed total replace whatever the field loop wrote.
                if (expenseTypeID == 16 || expenseTypeID == 89 || expenseTypeID == 79 || expenseTypeID == 90 || expenseTypeID == 87 || expenseTypeID == 88)
                {
                    if (mileageData != null)
                    {
                        newExpensItems.Distance = Distance;
                        newExpensItems.Tolls = Tolls;
                        newExpensItems.MileageRate = MileageRate;
                        newExpensItems.OrigAmt = OriginalAmountForMileage;
                    }
                }

                string error = string.Empty;
                // Local checks run first; the server is asked to validate only when they pass.
                if (ValidateSaveExpense(out error))
                {
                    newExpensItems.ResourceID = expenseDetailObj.ExpenseReport.ResourceID;
                    newExpensItems.ProjID = expenseDetailObj.ExpenseReport.ProjID;
                    newExpensItems.CreateDt = DateTime.Now;
                    // An existing item keeps its report ID, expense ID and symbols; a new one gets
                    // 0 and empty strings.
                    newExpensItems.ExpRptID = PreviousExpenseItemObj != null ? PreviousExpenseItemObj.ExpRptID : 0;
                    newExpensItems.ExpenseID = PreviousExpenseItemObj != null ? PreviousExpenseItemObj.ExpenseID : 0;
                    newExpensItems.Symbol = PreviousExpenseItemObj != null ? PreviousExpenseItemObj.Symbol : string.Empty;
                    newExpensItems.ExpSymbol = PreviousExpenseItemObj != null ? PreviousExpenseItemObj.ExpSymbol : string.Empty;
                    // Update or insert is decided by the saved ExpenseID, not just by whether an
                    // item is open: an open item with ExpenseID 0 is still inserted.
                    newExpensItems.operationID = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpenseID > 0 ? OperationMode.Update.ToString() : OperationMode.Insert.ToString();
                    // Display amount built from amount and code, e.g. OrigAmt "12.50" and
                    // CurrencyCode "USD" give "12.50 USD".
                    newExpensItems.OrigAmt_dv = newExpensItems.OrigAmt.ToString() + " " + newExpensItems.CurrencyCode;
                    ValidateExpenseItem(newExpensItems, res =>
                    {
                        if (res.ResultSuccess)
                        {
                            // Set again because ValidateExpenseItem cleared IsBusy before running
                            // this callback.
                            IsBusy = true;
                            // Every readable and writable property that the server returns as
                            // non-null overwrites the local value, so server-side values win while
                            // nulls leave local values untouched.
                            var item = typeof(ExpenseItemInfo).GetProperties().Where(prop => prop.CanRead && prop.CanWrite);
                            foreach (var prop in item)
                            {
                                var value = prop.GetValue(res.ExpenseItem, null);
                                if (value != null)
                                {
                                    prop.SetValue(newExpensItems, value, null);
                                }
                            }

                            // Recomputed because the copy above may have overwritten operationID
                            // with the server's value.
                            newExpensItems.operationID = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpenseID > 0 ? OperationMode.Update.ToString() : OperationMode.Insert.ToString();

                            // The old item is taken out by reference before the save, since the
                            // report save sends the whole ExpenseItems list and must not carry
                            // both versions.
                            if (PreviousExpenseItemObj != null)
                            {
                                expenseDetailObj.ExpenseItems.Remove(PreviousExpenseItemObj);
                            }

                            expenseDetailObj.ExpenseItems.Add(newExpensItems);

                            // Saves the whole report rather than the single item; the reply
                            // carries the report ID, which matters when the report is saved for
                            // the first time.
                            SaveOrSubmitExpenseRequest(expenseDetailObj, DataForSaveOrSubmitobj, expenseDetailObj.ExpenseReport.ExpRptDesc, 1, r =>
                            {
                                try
                                {
                                    if (r.ResultSuccess)
                                    {
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("expense_item_successfully") + " " + (PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpenseID > 0 ? CultureUtility.GetResxNameByValue("updated_lowercase") : CultureUtility.GetResxNameByValue("added_lowercase")));
                                        // Writes the report ID back so the detail page reloads the
                                        // right report, including one that has just been created.
                                        selectedExpenseReportobj.ExpRptID = r.ExpenseReportID;
                                        var detailView = ((ExpenseDetailPageViewModel)AppNavigationService.GetCurrentPage("expensedetailpage").BindingContext);
                                        detailView.SetExpenseInitialDetails(selectedExpenseReportobj);
                                        detailView.SecondaryTabCommand.Execute(null);
                                        AppNavigationService.GoBack();
                                    }
                                    else
                                    {
                                        DialogService.ShowMessage(r);

                                        // On failure the list is restored: the new item removed,
                                        // the old one re-added (at the end, not at its old
                                        // position), and any null entries dropped.
                                        expenseDetailObj.ExpenseItems.Remove(newExpensItems);

                                        if (PreviousExpenseItemObj != null)
                                        {
                                            expenseDetailObj.ExpenseItems.Add(PreviousExpenseItemObj);
                                        }

                                        expenseDetailObj.ExpenseItems.RemoveAll(p => p == null);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex);
                                }
                                finally
                                {
                                    IsBusy = false;
                                }
                            });
                        }
                        else
                        {
                            // Server validation failed: the message is shown and nothing is
                            // swapped. IsBusy was already cleared before this callback ran.
                            DialogService.ShowMessage(res);
                        }
                    });
                }
                else
                {
                    // Local validation failed: IsBusy is cleared here because no service callback
                    // will run to clear it.
                    IsBusy = false;
                    DialogService.InfoDailog(error, string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }

        /// <summary>Validates the save expense.</summary>
        /// <param name="error">The error.</param>
        /// <returns>Validation result bool</returns>
        private bool ValidateSaveExpense(out string error)
        {
            error = string.Empty;
            // Checks run in order and stop at the first failure, so the user sees one message at a
            // time.
            if (SelectedExpenseType == null || string.IsNullOrEmpty(ExpenseTypeName))
            {
                error = CultureUtility.GetResxNameByValue("expense_type_is_required");
                return false;
            }

            // A track code counts as missing when its text is empty or still equals the localized
            // placeholder.
            if (DataForSaveOrSubmitobj.IsExpenseTrackCodeRequired)
            {
                if (SelectedTrackCode == null || string.IsNullOrEmpty(TrackCode) || TrackCode == CultureUtility.GetResxNameByValue("SelectWithDots"))
                {
                    error = CultureUtility.GetResxNameByValue("track_code_is_required");
                    return false;
                }
            }

            foreach (Fields item in ExpenseItemFields)
            {
                // A required field fails when its DefaultValue is null or empty; the pay-currency
                // field is never checked this way.
                if (item.FieldName.ToString().ToLower() != ExpenseOrigamtPayCurrency && item.Required && string.IsNullOrEmpty(item.DefaultValue))
                {
                    error = item.DisplayFieldName + " " + CultureUtility.GetResxNameByValue("is_required");
                    return false;
                }

                // The 150-character limit on business name applies only when that field is part of
                // this type's layout.
                if (item.FieldName.ToString().ToLower() == ExpenseBusinessName)
                {
                    if (!string.IsNullOrEmpty(BusinessName) && BusinessName.Length > 150)
                    {
                        error = CultureUtility.GetResxNameByValue("EXP_BUSINESS_NAME_LENGTH_VALIDATION");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>Validates the expense item.</summary>
        /// <param name="item">The item.</param>
        /// <param name="callback">The callback.</param>
        private void ValidateExpenseItem(ExpenseItemInfo item, Action<ValidateExpenseItemResponse> callback)
        {
            try
            {
                // IsBusy is cleared when the reply arrives, before the callback runs, so a
                // callback that starts another request must set it again.
                IsBusy = true;

                var req = new ValidateExpenseItemRequest()
                {
                    ProjectID = expenseDetailObj.ExpenseReport.ProjID,
                    ExpenseItem = item,
                    LoggedonUser = UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<ValidateExpenseItemRequest, ValidateExpenseItemResponse>(req, "ValidateExpenseItemRequest", r =>
                {
                    try
                    {
                        IsBusy = false;
                        callback(r);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        /// <summary>Deletes the expense item.</summary>
        private void DeleteExpenseItem()
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                // IsBusy stays set while the confirmation dialog is open; choosing Cancel clears
                // it.
                DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("are_you_sure_you_want_to_delete_this_expense_item"), CultureUtility.GetResxNameByValue("please_confirm_delete"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), re =>
                {
                    if (re)
                    {
                        List<int> expenseIdsToDelete = new List<int>();
                        // The item goes into DeletedExpenseItems and is also taken out of
                        // ExpenseItems, so the report-level save treats it as a deletion. If the
                        // save fails, both lists are restored.
                        expenseDetailObj.DeletedExpenseItems.Add(PreviousExpenseItemObj);

                        expenseDetailObj.ExpenseItems.Remove(PreviousExpenseItemObj);

                        SaveOrSubmitExpenseRequest(expenseDetailObj, DataForSaveOrSubmitobj, expenseDetailObj.ExpenseReport.ExpRptDesc, 1, r =>
                        {
                            try
                            {
                                if (r.ResultSuccess)
                                {
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("expense_item_successfully_deleted"));
                                    // Writes the report ID from the reply back before refreshing
                                    // the detail page, the same as after a save.
                                    selectedExpenseReportobj.ExpRptID = r.ExpenseReportID;
                                    var detailView = ((ExpenseDetailPageViewModel)AppNavigationService.GetCurrentPage("expensedetailpage").BindingContext);
                                    detailView.SetExpenseInitialDetails(selectedExpenseReportobj);
                                    detailView.SecondaryTabCommand.Execute(null);
                                    AppNavigationService.GoBack();
                                }
                                else
                                {
                                    DialogService.ShowMessage(r);
                                    expenseDetailObj.DeletedExpenseItems.Remove(PreviousExpenseItemObj);
                                    // The restored item goes back at the end of ExpenseItems, not
                                    // at its old position.
                                    expenseDetailObj.ExpenseItems.Add(PreviousExpenseItemObj);
                                }
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                        }, expenseIdsToDelete);
                    }
                    else
                    {
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        /// <summary>Loads the expense entr grid.</summary>
        private void LoadExpenseEntrGrid()
        {
            // Three auto-height rows: row 0 for the expense-type control, row 1 for the field grid
            // and row 2 for the will-pay section.
            ExpenseEntryGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            ExpenseEntryGrid.AutomationId = "ExpenseEntryGrid";
            ExpenseEntryGrid.RowSpacing = 0;
            ExpenseEntryGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseEntryGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseEntryGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // Editors get a tappable drop-down. Viewers and approvers get a read-only label, but
            // only when an item is open; a new item without edit rights gets no type row.
            if (!IsApprovable && IsEditable)
            {
                TelnotraDropDownEntry dropDownEntryExpenseType = new TelnotraDropDownEntry()
                {
                    ClearCommand = ClearCommand,
                    Caption = (!IsApprovable && IsEditable ? " * " : string.Empty) + CultureUtility.GetResxNameByValue("Expense_Type"),
                    CommandParameter = "expensetype",
                    AutomationId = "ExpenseEntryExpenseTypeTelnotraDropDownEntry",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TappedCommand = ExpenseTypeSelectedCommand
                };

                // Binds by name to ExpenseTypeName, so it needs the page's BindingContext to be
                // this view model.
                dropDownEntryExpenseType.SetBinding(TelnotraDropDownEntry.TextProperty, "ExpenseTypeName");

                Grid.SetRow(dropDownEntryExpenseType, 0);
                ExpenseEntryGrid.Children.Add(dropDownEntryExpenseType);
            }
            else if (PreviousExpenseItemObj != null)
            {
                SmartContentPageLabel expenseTypeName = new SmartContentPageLabel { Caption = (!IsApprovable && IsEditable ? " * " : string.Empty) + CultureUtility.GetResxNameByValue("Expense_Type"), AutomationId = "ExpenseEntryExpenseTypeSmartContent" };
                expenseTypeName.Text = PreviousExpenseItemObj.ExpItemDesc;
                Grid.SetRow(expenseTypeName, 0);
                ExpenseEntryGrid.Children.Add(expenseTypeName);
            }
        }

        /// <summary>Loads the footer button.</summary>
        private void LoadFooterButton()
        {
            // Built anew on each call from IsVisibleDelete and IsVisibleSave as they stand at that
            // moment; Cancel always takes column 0.
            IsFooterButtonsVisible = true;
            FooterButtonsContent = new Grid { ColumnSpacing = 16 };
            FooterButtonsContent.BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"];
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;

            // With all three buttons the star widths are 0.25, 0.25 and 0.5, so Save takes half
            // the row and Cancel and Delete a quarter each.
            if (IsVisibleDelete && IsVisibleSave)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.25, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0);
                SetDeleteButton(1);
                SetSaveButton(2);
            }
            else if (IsVisibleSave && !IsVisibleDelete)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0);
                SetSaveButton(1);
            }
            else if (IsVisibleDelete && !IsVisibleSave)
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) });

                SetCancelButton(0);
                SetDeleteButton(1);
            }
            else
            {
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                SetCancelButton(0);
            }
        }

        /// <summary>Sets the cancel button.</summary>
        /// <param name="col">The col.</param>
        private void SetCancelButton(int col)
        {
            Button cancelButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                Style = (Style)Application.Current.Resources["formPage_button"],
                AutomationId = "ExpenseEntryDetailCancelButton"
            };
            // Cancel only pops the page; nothing typed is saved, and fields already edited in
            // place keep their changed DefaultValue.
            cancelButton.Command = new Command(() =>
            {
                AppNavigationService.GoBack();
            });
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }

        /// <summary>Sets the delete button.</summary>
        /// <param name="col">The col.</param>
        private void SetDeleteButton(int col)
        {
            Button deleteButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_delete"),
                Style = (Style)Application.Current.Resources["formPage_buttonGray"],
                Command = DeleteExpenseCommand,
                AutomationId = "ExpenseDetailDeleteButton"
            };
            Grid.SetColumn(deleteButton, col);
            FooterButtonsContent.Children.Add(deleteButton);
        }

        /// <summary>Sets the save button.</summary>
        /// <param name="col">The col.</param>
        private void SetSaveButton(int col)
        {
            Button saveButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = SaveExpenseCommand,
                AutomationId = "ExpenseDetailSaveButton"
            };
            Grid.SetColumn(saveButton, col);
            FooterButtonsContent.Children.Add(saveButton);
        }

        /// <summary>Gets the date entry template.</summary>
        /// <returns>Common stack layout.</returns>
        private StackLayout GetDateEntryTemplate()
        {
            var commomstackLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["selectListMenuBackground"],
                AutomationId = "ExpenseEntryStackLayoutCommon"
            };

            var commonLabel = new Label { Style = (Style)Application.Current.Resources["selectListMenuLabel"], AutomationId = "ExpenseEntryLabelCommon" };
            // Lists 1, 3 and 6 show each item's Text, and lists 7 and 8 show its Value; for any
            // other option the label gets no binding and stays blank.
            switch (tabSelected)
            {
                case 1:
                case 3:
                case 6:
                    commonLabel.SetBinding(Label.TextProperty, "Text");
                    break;
                case 7:
                case 8:
                    commonLabel.SetBinding(Label.TextProperty, "Value");
                    break;
            }

            commomstackLayout.Children.Add(commonLabel);

            var boxView = new BoxView { Style = (Style)Application.Current.Resources["selectListMenuDivider"] };
            commomstackLayout.Children.Add(boxView);
            return commomstackLayout;
        }

        /// <summary>Loads the common list.</summary>
        /// <param name="option">The option.</param>
        /// <param name="udfDropDownStyleid">The UDF drop down styleid.</param>
        private void LoadCommonList(int option = 0, string udfDropDownStyleid = "")
        {
            IsBusy = false;
            // tabSelected must be set before the template runs, because GetDateEntryTemplate reads
            // it for each row, and SelectedItemCommand reads it when an item is tapped.
            tabSelected = option;
            var template = new DataTemplate(() => new ViewCell
            {
                View = GetDateEntryTemplate()
            });

            CommonListView = new ListView
            {
                Style = (Style)Application.Current.Resources["selectListMenuWrapper"],
                Margin = new Thickness(-20, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = template
            };

            // Taps are forwarded to SelectedItemCommand with the ItemTappedEventArgs, which the
            // drop-down case (8) relies on.
            CommonListView.Behaviors.Add(new EventToCommandBehavior
            {
                Command = SelectedItemCommand,
                EventName = "ItemTapped"
            });

            switch (tabSelected)
            {
                case 6:
                    TitleName = CultureUtility.GetResxNameByValue("Expense_Type");
                    CommonListView.ItemsSource = DataForSaveOrSubmitobj.ExpenseTypes;
                    // These SelectedItem bindings write the chosen item into the view-model
                    // property, whose setter then updates the name and ID.
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedExpenseType");
                    break;
                case 1:
                    TitleName = CultureUtility.GetResxNameByValue("End_Date");
                    CommonListView.ItemsSource = DataForSaveOrSubmitobj.TimeEndingPeriods;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedEndDate");
                    break;
                case 3:
                    TitleName = CultureUtility.GetResxNameByValue("Track_Codes");
                    CommonListView.ItemsSource = EntryTrackcodeList;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, "SelectedTrackCode");
                    break;
                case 8:
                    // The currency field uses a localized caption; other drop-down fields use
                    // their key with the first letter upper-cased, e.g. "region" becomes "Region".
                    TitleName = udfDropDownStyleid == Expensecurrencycode ? CultureUtility.GetResxNameByValue("Currency_Code") : udfDropDownStyleid.First().ToString().ToUpper() + udfDropDownStyleid.Substring(1);
                    CommonListView.ItemsSource = UserDefinedDropDown.FirstOrDefault(x => x.Key.ToLower() == udfDropDownStyleid).Value;
                    break;
            }

            // Each call pushes a new selection page whose context is this view model, so choices
            // made there update these properties directly.
            AppNavigationService.NavigateTo<ExpenseEntryPageViewModel>(new DynamicSelectionPage(false), this, false);
        }

        /// <summary>Adds the expense items in grid.</summary>
        private void AddExpenseItemsInGrid()
        {
            // The previous field grid is removed first, so after a type change the rows are
            // replaced rather than stacked.
            if (ExpenseItemGrid != null)
            {
                ExpenseEntryGrid.Children.Remove(ExpenseItemGrid);
            }

            if (ExpenseItemFields != null && ExpenseItemFields.Count > 0)
            {
                ExpenseItemGrid = new Grid
                {
                    AutomationId = "ExpenseEntryExpenseItemGridGrid",
                    RowSpacing = 0,
                    BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                Grid.SetRow(ExpenseItemGrid, 1);
                ExpenseEntryGrid.Children.Add(ExpenseItemGrid);

                // When a track code is required it takes the first row, and rowID moves on before
                // the fields are added.
                if (DataForSaveOrSubmitobj.IsExpenseTrackCodeRequired)
                {
                    AddTrackCodeInGrid();
                    rowID++;
                }

                foreach (Fields item in ExpenseItemFields)
                {
                    {
                        // Control type 4 and the pay-currency field are left out of the grid.
                        if (item.ControlID != 4 && item.FieldName.ToLower() != ExpenseOrigamtPayCurrency)
                        {
                            AddExpenseItems(item);
                        }
                    }
                }

                // The will-pay section is added only for approvers who also hold the permission
                // flag.
                if (IsApprovable && isEditExpensesPermissionMatrix == true)
                {
                    AddWillPayAmount();
                }
            }
        }

        /// <summary>Adds the track code in grid.</summary>
        private void AddTrackCodeInGrid()
        {
            ExpenseItemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // The read-only label is used only when the user is neither approving nor editing and
            // the permission flag is false; every other case gets the tappable drop-down.
            if (!IsApprovable && IsEditable || ((IsApprovable || isEditExpensesPermissionMatrix == true)))
            {
                // Shows the saved track code only while the open item has the same type; otherwise
                // the placeholder text, which validation treats as no code.
                TrackCode = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.TrackCodeName : CultureUtility.GetResxNameByValue("SelectWithDots");

                TelnotraDropDownEntry dropDownEntryTrackCode = new TelnotraDropDownEntry()
                {
                    ClearCommand = ClearCommand,
                    Caption = (!IsApprovable && IsEditable ? " * " : string.Empty) + CultureUtility.GetResxNameByValue("Track_Code"),
                    CommandParameter = "expensetrackcode",
                    AutomationId = "ExpenseEntryTrackCodeeTelnotraDropDownEntry",
                    TappedCommand = DataForSaveOrSubmitobj.EnableAssigningTimesheetTrackcodeToExpense ? SelectEndDateCommand : TrackCodeCommand
                };

                // Binds by name to TrackCode, so picks from either track-code route appear here
                // once the SelectedTrackCode setter updates it.
                dropDownEntryTrackCode.SetBinding(TelnotraDropDownEntry.TextProperty, "TrackCode");

                Grid.SetRow(dropDownEntryTrackCode, rowID);
                ExpenseItemGrid.Children.Add(dropDownEntryTrackCode);
            }
            else
            {
                SmartContentPageLabel trackCode = new SmartContentPageLabel { Caption = CultureUtility.GetResxNameByValue("Track_Code"), AutomationId = "ExpenseEntryTrackCodeSmartContent" };
                trackCode.Text = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.TrackCodeName : string.Empty;
                Grid.SetRow(trackCode, rowID);
                ExpenseItemGrid.Children.Add(trackCode);
            }
        }

        /// <summary>Adds the expense items.</summary>
        /// <param name="item">The item.</param>
        private void AddExpenseItems(Fields item)
        {
            try
            {
                // Adds a row for the control. Editable fields with a caption add a second row for
                // the label, and rowID moves past both.
                ExpenseItemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // With mileage data loaded, amount, rate and distance units are shown read-only
                // from the mileage values instead of as editors.
                if (mileageData != null && (item.FieldName.ToLower() == ExpenseOriginalAmount || item.FieldName.ToLower() == ExpenseMileageRate || item.FieldName.ToLower() == ExpenseDistanceUnits))
                {
                    AddUpdateMileageDatainGrid(item);
                }
                else
                {
                    if (!IsApprovable && IsEditable)
                    {
                        // Drop-downs (control 10) carry their own caption, so no separate label
                        // row is added for them.
                        if (item.ControlID != 10)
                        {
                            ExpenseItemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            Label expenseTypeLable = new Label
                            {
                                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                                Text = (!IsApprovable && IsEditable && item.Required ? " * " : string.Empty) + item.DisplayFieldName,
                                AutomationId = "ExpenseExpenseEntryLabel" + item.FieldName
                            };
                            Grid.SetRow(expenseTypeLable, rowID);
                            ExpenseItemGrid.Children.Add(expenseTypeLable);
                            rowID++;
                        }

                        switch (item.ControlID)
                        {
                            case 1:
                            case 3:
                                var entry = new TelnotraEntry
                                {
                                    EntryStyle = "entryText",
                                    FrameStyle = "entryTextWrapper_isolated",
                                    StyleId = item.FieldName.ToLower(),
                                    AutomationId = "ExpenseDetailEntry" + item.FieldName + "Entry"
                                };
                                entry.StandardEntry.Text = item.DefaultValue;
                                entry.StandardEntry.StyleId = item.FieldName.ToLower();

                                // Reflection finds the property named like the field. The saved
                                // value replaces the default only when the type still matches and
                                // the saved value is not null.
                                if (PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID)
                                {
                                    if (PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj) != null)
                                    {
                                        entry.StandardEntry.Text = PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj).ToString();
                                    }
                                }
                                else
                                {
                                    entry.StandardEntry.Text = item.DefaultValue;
                                }

                                entry.StandardEntry.Keyboard = Keyboard.Default;
                                // For mileage types distance and tolls bind to the view model so
                                // their setters recompute the total; otherwise amount, business
                                // name, attendees and purpose are bound. Only Distance asks for
                                // two-way binding explicitly.
                                if (mileageData != null && item.FieldName.ToLower() == ExpenseDistance)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "Distance", BindingMode.TwoWay);
                                    entry.StandardEntry.Keyboard = Keyboard.Numeric;
                                }
                                else if (mileageData != null && item.FieldName.ToLower() == ExpenseTolls)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "Tolls");
                                    entry.StandardEntry.Keyboard = Keyboard.Numeric;
                                }
                                else if (mileageData == null && item.FieldName.ToLower() == ExpenseOriginalAmount)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "ExpenseAmount");
                                    entry.StandardEntry.Keyboard = Keyboard.Numeric;
                                }
                                else if (mileageData == null && item.FieldName.ToLower() == ExpenseBusinessName)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "BusinessName");
                                }
                                else if (mileageData == null && item.FieldName.ToLower() == ExpenseAttendees)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "Attendees");
                                }
                                else if (mileageData == null && item.FieldName.ToLower() == ExpenseBussinessPurpose)
                                {
                                    entry.SetBinding(TelnotraEntry.TextProperty, "BusinessPurpose");
                                }

                                // Every text entry also writes its text into the matching
                                // Fields.DefaultValue, found through StyleId, which is what
                                // ValidateSaveExpense and SaveExpenseItem read.
                                entry.StandardEntry.TextChanged += (ea, sa) =>
                                {
                                    var standardEntry = ea as StandardEntry;
                                    if (ExpenseItemFields.Any(p => p.FieldName.ToLower() == standardEntry.StyleId.ToLower()))
                                    {
                                        ExpenseItemFields.Where(p => p.FieldName.ToLower() == standardEntry.StyleId.ToLower()).FirstOrDefault().DefaultValue = standardEntry.Text;
                                    }
                                };

                                Grid.SetRow(entry, rowID);
                                ExpenseItemGrid.Children.Add(entry);

                                break;

                            case 9:
                                // Read-only fields show the saved value while the type still
                                // matches, otherwise the field default.
                                var readOnlyLabel = new Label
                                {
                                    AutomationId = "ExpenseEntry" + item.FieldName + "LabelValue",
                                    StyleId = item.FieldName.ToLower(),
                                    FormattedText = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID
                                        ? PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(
                                                PreviousExpenseItemObj).ToString()
                                        : item.DefaultValue
                                };
                                item.DefaultValue = readOnlyLabel.Text;
                                readOnlyLabel.Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_data"];

                                Grid.SetRow(readOnlyLabel, rowID);
                                ExpenseItemGrid.Children.Add(readOnlyLabel);

                                break;

                            case 8:
                                // The switch starts on when the saved value for the same type, or
                                // the default, reads "yes" ignoring case; toggling writes "yes" or
                                // "no" back to DefaultValue.
                                var chk = new Switch
                                {
                                    StyleId = item.FieldName.ToLower(),
                                    IsToggled = (PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID && PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(
                                                    PreviousExpenseItemObj).ToString().ToLower() == "yes") || item.DefaultValue.ToLower() == "yes" ? true : false,
                                    HorizontalOptions = LayoutOptions.Start,
                                    IsEnabled = IsEditable,
                                    Margin = new Thickness(0, 0, 0, 16),
                                };
                                chk.Toggled += (ea, sa) =>
                                {
                                    var toggledSwitch = ea as Switch;
                                    if (ExpenseItemFields.Any(p => p.FieldName.ToLower() == toggledSwitch.StyleId.ToLower()))
                                    {
                                        ExpenseItemFields.Where(p => p.FieldName.ToLower() == toggledSwitch.StyleId.ToLower()).FirstOrDefault().DefaultValue = toggledSwitch.IsToggled ? "yes" : "no";
                                    }
                                };
                                Grid.SetRow(chk, rowID);
                                ExpenseItemGrid.Children.Add(chk);
                                break;

                            case 10:
                                // The start value comes from the saved item while the type still
                                // matches; otherwise the report's currency for the currency field,
                                // or the field default. It goes into DefaultValue and
                                // CurrencyCode.
                                string currencyCodeDefaultValue = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj).ToString().ToLower() == Expensecurrencycode ? PreviousExpenseItemObj.CurrencyCode : PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj).ToString() : item.FieldName.ToLower() == Expensecurrencycode ? DataForSaveOrSubmitobj.CurrencyCode : item.DefaultValue;
                                item.DefaultValue = currencyCodeDefaultValue;
                                CurrencyCode = currencyCodeDefaultValue;
                                TelnotraDropDownEntry dropDownCommon = new TelnotraDropDownEntry()
                                {
                                    ClearCommand = ClearCommand,
                                    Caption = (!IsApprovable && IsEditable && item.Required ? " * " : string.Empty) + item.DisplayFieldName,
                                    StyleId = item.FieldName.ToLower(),
                                    AutomationId = "ExpenseEntry" + item.FieldName + "DropDown",
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    TappedCommand = UDFCodeTapCommand,
                                    TappedCommandParameter = item.FieldName.ToLower(),
                                    BindingContext = item
                                };
                                // The drop-down's BindingContext is the Fields entry, so it shows
                                // that entry's DefaultValue, which SelectedUFValueUpdate
                                // overwrites after a pick.
                                dropDownCommon.SetBinding(TelnotraDropDownEntry.TextProperty, "DefaultValue");                                
                                Grid.SetRow(dropDownCommon, rowID);
                                ExpenseItemGrid.Children.Add(dropDownCommon);
                                break;
                            case 11:
                                // A saved expense date is shown through ExpenseDtDisplay, other
                                // saved dates as dd-MMM-yy, and a new item's expense date starts
                                // at the project start date.
                                TelnotraDatePicker dt = new TelnotraDatePicker
                                {
                                    AutomationId = "ExpenseEntryDateTime" + item.FieldName,
                                    StyleId = item.FieldName.ToLower(),
                                    Margin = new Thickness(0, 0, 0, 16),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Text = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj).ToString().ToLower() == ExpenseDateConst ? PreviousExpenseItemObj.ExpenseDtDisplay : Convert.ToDateTime(PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj)).ToString("dd-MMM-yy") : item.FieldName.ToLower() == ExpenseDateConst ? DataForSaveOrSubmitobj.ProjStartDate : item.DefaultValue
                                };
                                item.DefaultValue = dt.Text;
                                // When the expense date changes on a mileage type, the rate is
                                // fetched again for that date and the total recomputed with the
                                // current distance and tolls. Any date change also updates the
                                // field's DefaultValue.
                                dt.NewDateLabel.PropertyChanged += (ea, sa) =>
                                {
                                    NewDateLabel newDT = ea as NewDateLabel;
                                    if (mileageData != null && item.FieldName.ToLower() == ExpenseDateConst && dt.Text != newDT.Text)
                                    {
                                        GetExpenseItemForMileage(newDT.Text, responseMileage =>
                                        {
                                            mileageData = responseMileage.ExpenseItem;
                                            if (mileageData != null)
                                            {
                                                OriginalAmountForMileage = mileageData.OrigAmt;
                                                MileageRate = mileageData.MileageRate;
                                                DistanceUnits = mileageData.DistanceUnits;
                                                OriginalAmountForMileage = Math.Round((Convert.ToDecimal(MileageRate) * (!string.IsNullOrEmpty(Distance) ? Convert.ToDecimal(Distance) : 0) + (!string.IsNullOrEmpty(Tolls) ? Convert.ToDecimal(Tolls) : 0)), 2).ToString();
                                            }

                                            // Cleared here too, since the mileage lookup clears
                                            // IsBusy but this path never set it.
                                            IsBusy = false;
                                        });
                                    }

                                    if (ExpenseItemFields.Any(p => p.FieldName.ToLower() == dt.StyleId.ToLower()))
                                    {
                                        ExpenseItemFields.Where(p => p.FieldName.ToLower() == dt.StyleId.ToLower()).FirstOrDefault().DefaultValue = newDT.Text;
                                    }
                                };
                                Grid.SetRow(dt, rowID);
                                ExpenseItemGrid.Children.Add(dt);
                                break;
                        }
                    }
                    else
                    {
                        // View-only mode shows each field's saved value as text and reads
                        // PreviousExpenseItemObj directly, so it requires an open item.
                        var fieldValue = PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj) != null ? PreviousExpenseItemObj.GetType().GetProperties().Single(p => p.Name.ToLower() == item.FieldName.ToLower()).GetValue(PreviousExpenseItemObj).ToString() : string.Empty;
                        var expenceItem = new SmartContentPageLabel { Caption = item.DisplayFieldName, AutomationId = "ExpenseEntry" + item.FieldName + "LabelValue", Text = fieldValue };

                        if (item.ControlID == 11)
                        {
                            // Dates (control 11) are reformatted as dd-MMM-yyyy; an empty value
                            // stays empty.
                            expenceItem.Text = string.IsNullOrEmpty(expenceItem.Text.ToString()) ? string.Empty : Convert.ToDateTime(expenceItem.Text.ToString()).ToString("dd-MMM-yyyy");
                        }

                        Grid.SetRow(expenceItem, rowID);
                        ExpenseItemGrid.Children.Add(expenceItem);
                        // Reaching this branch for any field hides Save and Delete; the footer
                        // picks up these flags when it is next built.
                        IsVisibleDelete = false;
                        IsVisibleSave = false;
                    }

                    rowID++;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>Adds the update mileage datain grid.</summary>
        /// <param name="item">The item.</param>
        private void AddUpdateMileageDatainGrid(Fields item)
        {
            // Shows one mileage value read-only and keeps it current by binding to the view-model
            // property. The saved value is used while the type matches, otherwise the fetched
            // mileage value.
            var mileageLabelValue = new SmartContentPageLabel { Caption = item.DisplayFieldName, AutomationId = "ExpenseEntry" + item.FieldName + "LabelValue", StyleId = item.FieldName.ToLower() };
            if (!IsApprovable && IsEditable)
            {
                mileageLabelValue.CaptionStyle = "formPage_inputGroup_label";
                mileageLabelValue.DataStyle = "formPage_readOnlyGroup_data_MarignValue";
            }

            switch (item.FieldName.ToLower())
            {
                case ExpenseOriginalAmount:
                    OriginalAmountForMileage = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.OrigAmt : mileageData.OrigAmt;
                    // DefaultValue is filled as well, so the required-field check in
                    // ValidateSaveExpense sees a value for this field.
                    item.DefaultValue = OriginalAmountForMileage;
                    mileageLabelValue.SetBinding(SmartContentPageLabel.TextProperty, "OriginalAmountForMileage");
                    break;
                case ExpenseMileageRate:
                    MileageRate = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.MileageRate : mileageData.MileageRate;
                    item.DefaultValue = MileageRate;
                    mileageLabelValue.SetBinding(SmartContentPageLabel.TextProperty, "MileageRate");
                    break;
                case ExpenseDistanceUnits:
                    DistanceUnits = PreviousExpenseItemObj != null && PreviousExpenseItemObj.ExpItemTypeID == expenseTypeID ? PreviousExpenseItemObj.DistanceUnits : mileageData.DistanceUnits;
                    item.DefaultValue = DistanceUnits;
                    mileageLabelValue.SetBinding(SmartContentPageLabel.TextProperty, "DistanceUnits");
                    break;
            }

            Grid.SetRow(mileageLabelValue, rowID);
            ExpenseItemGrid.Children.Add(mileageLabelValue);
            rowID++;
        }

        /// <summary>Adds the will pay amount.</summary>
        private void AddWillPayAmount()
        {
            // Editing the will-pay amount needs the edit, approve and reject buttons all visible
            // plus the permission flag; otherwise both entries are disabled and no Update button
            // is added.
            bool canEditWillPayAmount = expenseDetailObj.ExpenseControlProperties.EditButtonVisibility && expenseDetailObj.ExpenseControlProperties.ApproveButtonVisibility && expenseDetailObj.ExpenseControlProperties.RejectButtonVisibility && isEditExpensesPermissionMatrix == true;
            ExpenseWillPayAmountGrid = new Grid
            {
                AutomationId = "ExpenseEntryWillPayamountGrid",
                RowSpacing = 0,
                BackgroundColor = (Color)Application.Current.Resources["Color_FFFFFF"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Row 2 of the outer grid, below the field grid. Its five rows hold the amount
            // caption, amount entry, reason caption, reason entry and Update button.
            Grid.SetRow(ExpenseWillPayAmountGrid, 2);
            ExpenseEntryGrid.Children.Add(ExpenseWillPayAmountGrid);
            ExpenseWillPayAmountGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseWillPayAmountGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseWillPayAmountGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseWillPayAmountGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseWillPayAmountGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            Label labelTitle = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("Will_Pay_Amount"),
                AutomationId = "ExpenseWillPayAmountLabel"
            };
            Grid.SetRow(labelTitle, 0);
            ExpenseWillPayAmountGrid.Children.Add(labelTitle);

            TelnotraEntry willPayAmountEntry = new TelnotraEntry
            {
                EntryStyle = "entryText",
                FrameStyle = "entryTextWrapper_isolated",
                IsEnabled = canEditWillPayAmount,
                AutomationId = "ExpenseWillPayAmountTelnotraEntry"
            };

            willPayAmountEntry.SetBinding(TelnotraEntry.TextProperty, "WillPayAmount");

            Grid.SetRow(willPayAmountEntry, 1);
            ExpenseWillPayAmountGrid.Children.Add(willPayAmountEntry);

            Label modifyReasonLable = new Label
            {
                Style = (Style)Application.Current.Resources["formPage_inputGroup_label"],
                Text = CultureUtility.GetResxNameByValue("modification_reason"),
                AutomationId = "ExpenseWillPayamountModifyReasonLabel"
            };
            Grid.SetRow(modifyReasonLable, 2);
            ExpenseWillPayAmountGrid.Children.Add(modifyReasonLable);

            TelnotraEntry modifyReasonEntry = new TelnotraEntry
            {
                EntryStyle = "entryText",
                FrameStyle = "entryTextWrapper_isolated",
                IsEnabled = canEditWillPayAmount,
                AutomationId = "ExpenseModifyReasonTelnotraEntry"
            };

            modifyReasonEntry.SetBinding(TelnotraEntry.TextProperty, "ModifyReason");
            Grid.SetRow(modifyReasonEntry, 3);
            ExpenseWillPayAmountGrid.Children.Add(modifyReasonEntry);
            if (canEditWillPayAmount)
            {
                Button updateWillPayAmountButton = new Button
                {
                    Text = CultureUtility.GetResxNameByValue("Btn_Update"),
                    Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                    Command = UpdateWillPayAmountCommand,
                    IsEnabled = canEditWillPayAmount,
                    AutomationId = "ExpenseDetailUpdateWillPayAmountButton"
                };
                Grid.SetRow(updateWillPayAmountButton, 4);
                ExpenseWillPayAmountGrid.Children.Add(updateWillPayAmountButton);
            }
        }

        /// <summary>Selecteds the UF value update.</summary>
        /// <param name="dropDownItem">The drop down item.</param>
        private void SelectedUFValueUpdate(DropDownItem dropDownItem)
        {
            // udfMethodSelected holds the lower-cased field name set by UDFCodeTapCommand. The
            // picked item's Value becomes that field's DefaultValue, and the name is cleared so a
            // later pick cannot reach the wrong field.
            ExpenseItemFields.Where(x => x.FieldName.ToLower() == udfMethodSelected).FirstOrDefault().DefaultValue = dropDownItem.Value;
            udfMethodSelected = string.Empty;
        }
    }
}
