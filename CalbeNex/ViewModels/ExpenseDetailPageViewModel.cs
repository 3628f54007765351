/*
 * Drives the screen for one expense report: either an existing report fetched from the server, or
 * a new one started from a project and vendor. From it the user can edit, save, submit, resubmit,
 * approve or decline the report. Loading runs as a chain of service callbacks: the detail request
 * (existing reports only), then the create-values request that supplies control properties and
 * options, then an optional approval manager fetch, and finally ExpenseLoad. ExpenseLoad builds
 * the details grid, the footer, the entries list and the More Info tabs in code. Every builder
 * reads the shared flags isEditable, editExpense, isApprovable and isEditExpensesPermissionMatrix,
 * along with ExpenseDetailData and DataForSaveOrSubmit, so the order in which they are computed
 * decides what each part shows. Tab switches go through LoadNMIOptionsData, and a successful save,
 * submit or resubmit runs SetExpenseInitialDetails again to reload the whole screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Members used but not declared here, such as ExpenseDetailData, DataForSaveOrSubmit,
    /// DetailContentView, MoreInfoOptions, SelectionList, SelectedItem, currentTab and IsBusy, come
    /// from BaseExpenseViewModel or its bases. The views built in code bind to them by name, so
    /// renaming one breaks the bindings silently.
    /// </summary>
    public class ExpenseDetailPageViewModel : BaseExpenseViewModel
    {
        #region PrivateVariables
        /// <summary>
        /// The role flags are read from the session once, when the instance is created. A role
        /// change later in the session is not seen by this page. GetExpenseDetails uses them to
        /// fill its request: a resource sends its ResourceID, a manager or supplier sends its
        /// ContactID, and a supplier also sends a vendor.
        /// </summary>
        private bool isManager = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Manager;
        private bool isSupplier = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Supplier;
        private bool isResource = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Resource;
        /// <summary>
        /// All three start as false and are overwritten in SetExpenseConfigurationsParameters.
        /// canAddAndSave and canSubmit can reopen custom field editing there, and canAddAndSave
        /// also feeds the attachment check in LoadNMIOptionsData. canAddAttachment is reset to
        /// false and worked out again on every Attachments visit.
        /// </summary>
        private bool? canAddAndSave = false;
        private bool? canAddAttachment = false;
        private bool? canSubmit = false;
        private bool showClientName = (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Manager) || (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Supplier);
        /// <summary>
        /// Set only after a successful approve or decline. While it is true, closing the result
        /// popup also navigates back and reloads the approval list page.
        /// </summary>
        private bool isBackToList;
        /// <summary>
        /// True when the report passed in has a positive ExpRptID. It picks the load path in
        /// SetExpenseInitialDetails and changes the rules for editability, the Add Entry button,
        /// attachments, the adjustment track and the Track Codes tab.
        /// </summary>
        private bool editExpense; // For Edit expense
        /// <summary>
        /// The central editability flag. SetExpenseConfigurationsParameters sets it from the report
        /// status and project state. After that, ExpenseLoad and LoadExpenseItemGrid can only clear
        /// it. Cards, the notes editor, the footer and the tabs each reflect the value it had when
        /// they were built.
        /// </summary>
        private bool isEditable;
        /// <summary>
        /// Defaults to true and is recomputed only for managers, in SetExpenseInitialDetails.
        /// AddEditExpense also hands it to the entry page, so both pages apply the same permission
        /// result.
        /// </summary>
        private bool isEditExpensesPermissionMatrix = true;
        /// <summary>
        /// Chooses between the custom fields edit view and the read-only list in CustomFieldsVM.
        /// SetExpenseConfigurationsParameters derives it, first with the permission gate and then
        /// possibly again from the save and submit rights.
        /// </summary>
        private bool isEditableAdditionalInfo;
        /// <summary>
        /// The report the page was opened with. Its ExpRptID, ApprovalStepID, VendorID and
        /// ExpRptDesc are read when building requests and approval steps. SaveSubmitExpense writes
        /// the server-assigned ID back into it before reloading.
        /// </summary>
        private ExpenseReport selectedExpense;
        /// <summary>
        /// True when the report was opened from an approval item. It switches the footer to the
        /// approval buttons, adds the business unit row to the details grid, rules out the Resubmit
        /// button and is passed on to the entry page.
        /// </summary>
        private bool isApprovable;
        /// <summary>
        /// Set on each entries build in LoadExpenseItemGrid and read by every card template. It
        /// decides whether the track code sort option appears, whether each card gets a track code
        /// row, and the row span of the edit tap target.
        /// </summary>
        private bool isTrackCode;
        /// <summary>
        /// The active entries sort. GetTemplateGrid reads it as each card is created to choose
        /// which row gets the highlight colour.
        /// </summary>
        private TabTypes selectedTab;
        /// <summary>
        /// Host for the approval result and decline popups. CallApprovePopup and CallDeclineProcess
        /// put a popup control into its Content, and CloseActionPopupCommand swaps in an empty view
        /// to remove it.
        /// </summary>
        ContentView _approvePopOverConentview = new ContentView();
        #endregion PrivateVariables

        #region PublicProperties
        public bool MyProperty{ get; set; }


        private bool _isDateTabSelected;
        /// <summary>
        /// Bound to the Date sort circle. SortBySelectedTab clears all three sort flags and then
        /// sets the one for the chosen sort, so for Date, Category and Track Code exactly one
        /// indicator shows as checked.
        /// </summary>
        public bool IsDateTabSelected
        {
            get
            {
                return _isDateTabSelected;
            }
            set
            {
                SetProperty(ref _isDateTabSelected, value);
            }
        }
        private bool _isTrackCodeSelected;
        /// <summary>
        /// Bound to the Track Code sort circle, which exists only when isTrackCode is true.
        /// </summary>
        public bool IsTrackCodeSelected
        {
            get
            {
                return _isTrackCodeSelected;
            }
            set
            {
                SetProperty(ref _isTrackCodeSelected, value);
            }
        }
        private bool _isCategorySelected;
        /// <summary>
        /// Bound to the Category sort circle.
        /// </summary>
        public bool IsCategorySelected
        {
            get
            {
                return _isCategorySelected;
            }
            set
            {
                SetProperty(ref _isCategorySelected, value);
            }
        }
        private ObservableCollection<ExpenseItemInfo> _expenseItems;
        /// <summary>
        /// The sorted copy of ExpenseDetailData.ExpenseItems that the entries list shows.
        /// SortBySelectedTab replaces it on each sort and leaves the source list in its loaded
        /// order. The getter creates an empty collection on first read, so reading it never gives
        /// null.
        /// </summary>
        public ObservableCollection<ExpenseItemInfo> ExpenseItems
        {
            get
            {
                return _expenseItems ?? (_expenseItems = new ObservableCollection<ExpenseItemInfo>());
            }

            set
            {
                SetProperty(ref _expenseItems, value);
            }
        }
        private Grid _expenseEntriesGrid;
        /// <summary>
        /// Rebuilt by every LoadExpenseItemGrid. Row 0 holds the Add Entry button when one is
        /// shown. Row 1 holds the sort bar, with the entries list beneath it.
        /// </summary>
        public Grid ExpenseEntriesGrid
        {
            get
            {
                return _expenseEntriesGrid;
            }
            set
            {
                SetProperty(ref _expenseEntriesGrid, value);
            }
        }
        private ScrollView _expenseEntriesScrollview;
        /// <summary>
        /// The setter ignores null and the getter creates the view on first read, so the same
        /// ScrollView lasts across reloads. LoadNMIOptionsData puts this instance on the page for
        /// the Entries tab, and LoadExpenseItemGrid only swaps its Content. A rebuild therefore
        /// shows up without switching tabs again.
        /// </summary>
        public ScrollView ExpenseEntriesScrollview
        {
            get
            {
                return _expenseEntriesScrollview ?? (_expenseEntriesScrollview = new ScrollView());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _expenseEntriesScrollview, value);
                }
            }
        }
        private ContentView _expenseEntriesStackLayout;
        /// <summary>
        /// Holds the bindable StackLayout of entry cards. It sits in row 1 of the sort bar grid,
        /// spanning its columns, and LoadEntriesGrid replaces its Content after each sort.
        /// </summary>
        public ContentView ExpenseEntriesStackLayout
        {
            get
            {
                return _expenseEntriesStackLayout;
            }
            set
            {
                SetProperty(ref _expenseEntriesStackLayout, value);
            }
        }
        private Grid _footerButtonsContent;
        /// <summary>
        /// LoadFooterButtons assigns a fresh Grid on every build, so buttons from an earlier load
        /// are dropped instead of being added again to the old grid.
        /// </summary>
        public Grid FooterButtonsContent
        {
            get
            {
                return _footerButtonsContent ?? (_footerButtonsContent = new Grid());
            }
            set
            {
                SetProperty(ref _footerButtonsContent, value);
            }
        }

        private Grid _expenseDetailsGrid;
        /// <summary>
        /// Built by LoadExpenseDetailsGrid, which places each row with a running counter. The order
        /// is described on that method.
        /// </summary>
        public Grid ExpenseDetailsGrid
        {
            get
            {
                return _expenseDetailsGrid;
            }
            set
            {
                SetProperty(ref _expenseDetailsGrid, value);
            }
        }
        private StackLayout _expenseDetailsStackLayout;
        public StackLayout ExpenseDetailsStackLayout
        {
            get
            {
                return _expenseDetailsStackLayout;
            }
            set
            {
                SetProperty(ref _expenseDetailsStackLayout, value);
            }
        }
        private ContentView _expenseDetailsContent;
        public ContentView ExpenseDetailsContent
        {
            get
            {
                return _expenseDetailsContent;
            }
            set
            {
                SetProperty(ref _expenseDetailsContent, value);
            }
        }
        private ScrollView _expenseDetailsContentScrollview;
        /// <summary>
        /// Works the same way as ExpenseEntriesScrollview. SetExpenseInitialDetails shows this
        /// instance through LoadNMIOptionsData(0) before any data has arrived.
        /// LoadExpenseDetailsGrid later fills its Content, so the details appear in the view
        /// already on screen once loading ends.
        /// </summary>
        public ScrollView ExpenseDetailsContentScrollview
        {
            get
            {
                return _expenseDetailsContentScrollview ?? (_expenseDetailsContentScrollview = new ScrollView());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _expenseDetailsContentScrollview, value);
                }
            }
        }
        private UDFListPageViewModel _customFieldsVM;
        /// <summary>
        /// Created on first read and kept for the page's lifetime.
        /// SetExpenseConfigurationsParameters sets its edit and list visibility, and the Additional
        /// Information tab hands it the current custom fields on each visit.
        /// </summary>
        public UDFListPageViewModel CustomFieldsVM
        {
            get
            {
                return _customFieldsVM ?? (_customFieldsVM = new UDFListPageViewModel());
            }
            set
            {
                SetProperty(ref _customFieldsVM, value);
            }
        }
        private ManagedProject _managedProject;
        /// <summary>
        /// Taken from the detail response, so it stays null for a new report. LoadMoreInfoData
        /// offers the Managed Projects tab only when it is set, flagged to show, and allowed by the
        /// session's custom permission matrix.
        /// </summary>
        public ManagedProject ManagedProject
        {
            get
            {
                return _managedProject;
            }
            set
            {
                SetProperty(ref _managedProject, value);
            }
        }

        private bool _isEditMode;
        public bool IsEditMode
        {
            get
            {
                return _isEditMode;
            }
            set
            {
                SetProperty(ref _isEditMode, value);
            }
        }

        private bool _showNODataLabel;
        /// <summary>
        /// Set after a successful detail load. It is true when the report itself came back with no
        /// custom fields.
        /// </summary>
        public bool ShowNODataLabel
        {
            get
            {
                return _showNODataLabel;
            }
            set
            {
                SetProperty(ref _showNODataLabel, value);
            }
        }

        private bool _isEntryDetailVisible;
        public bool IsEntryDetailVisible
        {
            get
            {
                return _isEntryDetailVisible;
            }
            set
            {
                SetProperty(ref _isEntryDetailVisible, value);
            }
        }

        private NotesListContentPageViewModel _notesViewModel;
        public NotesListContentPageViewModel NotesViewModel
        {
            get
            {
                return _notesViewModel;
            }
            set
            {
                SetProperty(ref _notesViewModel, value);
            }
        }
        private AttachmentsPageViewModel _attachmentsVM;
        /// <summary>
        /// A new attachments view model is created on each Attachments tab visit, carrying the
        /// permission result worked out for that visit.
        /// </summary>
        public AttachmentsPageViewModel AttachmentsVM
        {
            get
            {
                return _attachmentsVM;
            }
            set
            {
                SetProperty(ref _attachmentsVM, value);
            }
        }
        private string _description;
        /// <summary>
        /// The report description this screen edits. LoadExpenseDetailsGrid resets it from the
        /// report on each build, and the editable Description entry binds to it two way. On an
        /// editable report it must be non-empty before an entry is added. It must always be
        /// non-empty before the Notes or Adjustment Track tab opens. It is passed to every save or
        /// submit request.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value);
            }
        }
        private string _noteCaption;
        /// <summary>
        /// Note text for the read-only display shown when the notes editor is hidden.
        /// SetNotesPageBindingValues fills it together with the note visibility flags that follow.
        /// </summary>
        public string NoteCaption
        {
            get
            {
                return _noteCaption;
            }
            set
            {
                SetProperty(ref _noteCaption, value);
            }
        }

        private bool _notesCaptionVisible;
        public bool NotesCaptionVisible
        {
            get
            {
                return _notesCaptionVisible;
            }
            set
            {
                SetProperty(ref _notesCaptionVisible, value);
            }
        }
        private bool _notesNoDataCaptionVisible;
        public bool NotesNoDataCaptionVisible
        {
            get
            {
                return _notesNoDataCaptionVisible;
            }
            set
            {
                SetProperty(ref _notesNoDataCaptionVisible, value);
            }
        }

        private string _noteValue;
        /// <summary>
        /// Text of the notes editor. SaveExpenseNote copies it onto the report before sending, and
        /// puts the old note back if the server rejects the save.
        /// </summary>
        public string NoteValue
        {
            get
            {
                return _noteValue;
            }
            set
            {
                SetProperty(ref _noteValue, value);
            }
        }

        private bool _notesValueVisible;
        public bool NotesValueVisible
        {
            get
            {
                return _notesValueVisible;
            }
            set
            {
                SetProperty(ref _notesValueVisible, value);
            }
        }

        private bool _saveNoteButtonVisibility;
        /// <summary>
        /// Mirrors the editor's visibility. While the Notes tab is open, the footer follows it.
        /// </summary>
        public bool SaveNoteButtonVisibility
        {
            get
            {
                return _saveNoteButtonVisibility;
            }
            set
            {
                SetProperty(ref _saveNoteButtonVisibility, value);
            }
        }
        private string _cancelnote;
        public string CancelNote
        {
            get
            {
                return _cancelnote;
            }
            set
            {
                SetProperty(ref _cancelnote, value);
            }
        }
        private ObservableCollection<ExpenseApprovalStep> _selectedExpensesForApprovals;
        /// <summary>
        /// Holds the approval steps for the current action. On this page it holds at most the one
        /// report: ApproveOrDeclineExpense clears it before adding that step, and closing the popup
        /// clears it again.
        /// </summary>
        public ObservableCollection<ExpenseApprovalStep> SelectedExpensesForApprovals
        {
            get
            {
                return _selectedExpensesForApprovals ?? (_selectedExpensesForApprovals = new ObservableCollection<ExpenseApprovalStep>());
            }
            set
            {
                SetProperty(ref _selectedExpensesForApprovals, value);
            }
        }
        public ContentView ApprovePopOverConentview
        {
            get
            {
                return _approvePopOverConentview;
            }
            set
            {
                SetProperty(ref _approvePopOverConentview, value);
            }
        }
        private ObservableCollection<Manager> _approverManagersList;
        /// <summary>
        /// Filled by GetApproverManager. A response with no managers leaves the previous list in
        /// place.
        /// </summary>
        public ObservableCollection<Manager> ApproverManagerList
        {
            get
            {
                return _approverManagersList ?? (_approverManagersList = new ObservableCollection<Manager>());
            }
            set
            {
                SetProperty(ref _approverManagersList, value);
            }
        }
        private string _approverManager;
        /// <summary>
        /// Display text of the approval manager drop-down, bound two way. Blank or whitespace
        /// counts as no manager chosen. That is what makes SupportiveCallsForExpenseDetail fetch
        /// the managers, and what lets GetApproverManager preselect the first one.
        /// </summary>
        public string ApproverManager
        {
            get
            {
                return _approverManager;
            }
            set
            {
                SetProperty(ref _approverManager, value);
            }
        }

        private Manager _selectedApproverManager;
        /// <summary>
        /// Set by SelectedItemCommand after the picker returns, by finding the manager whose ID
        /// matches the chosen drop-down value.
        /// </summary>
        public Manager SelectedApproverManager
        {
            get
            {
                return _selectedApproverManager;
            }
            set
            {
                SetProperty(ref _selectedApproverManager, value);
                if (value != null)
                {
                    ApproverManager = value.ManagerName;
                    // Choosing a manager writes straight into the detail model, so the next save
                    // or submit sends it. A null selection leaves the stored manager unchanged.
                    ExpenseDetailData.ApprovalManagerName = value.ManagerName;
                    ExpenseDetailData.ApprovalManagerId = value.ManagerID;
                }
            }
        }
        #endregion PublicProperties

        #region PrivateCommands
        private ICommand _sortExpenseEntryTabCommand;
        private ICommand _saveNoteButtonCommand;
        private ICommand _goBackCommand;
        private ICommand _saveAdditionalInfoCommand;
        private ICommand _declineProjectCommand;
        private ICommand _openDeclinePopupCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _approveCommand;
        private ICommand _declineCommand;
        private ICommand _declineProcessPopupCommand;
        private ICommand _selectedItemCommand;
        private ICommand _approverManagerCommand;
        private ICommand _clearCommand;
        private ICommand _editExpenseEntryCommand;
        private ICommand _addExpenseEntryCommand;
        private ICommand _reSubmitCommand;
        private ICommand _submitExpenseCommand;
        private ICommand _saveExpenseCommand;
        #endregion PrivateCommands

        #region PublicCommands 
        /// <summary>
        /// The Command&lt;TabTypes&gt; receives the TabTypes value that each sort option puts in
        /// its tap gesture's CommandParameter. Its can-execute check returns false while IsBusy is
        /// set. A sort failure is logged instead of reaching the gesture.
        /// </summary>
        public ICommand SortExpenseEntryTabCommand
        {
            set
            {
                _sortExpenseEntryTabCommand = value;
            }
            get
            {
                return _sortExpenseEntryTabCommand ?? (_sortExpenseEntryTabCommand = new Command<TabTypes>(
                    (TabTypes tabSelected) =>
                    {
                        try
                        {
                            SortBySelectedTab(tabSelected);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    },
                     (TabTypes _) => !IsBusy));
            }
        }
        /// <summary>
        /// SaveExpenseNote also checks IsBusy itself, so a second run while a note save is in
        /// flight returns at once without sending anything.
        /// </summary>
        public ICommand SaveNoteButtonCommand
        {
            set
            {
                _saveNoteButtonCommand = value;
            }
            get
            {
                return _saveNoteButtonCommand ?? (_saveNoteButtonCommand = new Command((obj) =>
                {
                    try
                    {
                        SaveExpenseNote();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex,true);
                    }
                }, _ => !IsBusy
                    ));
            }
        }
        /// <summary>
        /// Created once and cached in the backing field. Assigning through the setter replaces the
        /// whole command, tab check included. Any exception while going back is logged, not
        /// rethrown.
        /// </summary>
        public override ICommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new Command(() =>
                    {
                        try
                        {
                            // When a secondary tab with ID 2 or 5 is open, Back first returns to
                            // the primary tab instead of leaving the page.
                            if(SecondaryClicked && ( currentTab.TabID.Equals(2) || currentTab.TabID.Equals(5)))
                                PrimaryTabCommand?.Execute(null);
                            else
                                base.GoBackCommand.Execute(null);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }));
            }
            set
            {
                _goBackCommand = value;
            }
        }

        /// <summary>
        /// Sends the report, the create-values data and the description without submitting. On
        /// success it navigates back and then shows a confirmation that mentions additional
        /// information. On failure it shows the server message and stays on the page.
        /// </summary>
        public ICommand SaveAdditionalInfoCommand
        {
            set
            {
                _saveAdditionalInfoCommand = value;
            }
            get
            {
                return _saveAdditionalInfoCommand ?? (_saveAdditionalInfoCommand = new Command(
                    (object obj) =>
                    {
                        // The action code 1 is passed straight to the save request.
                        // SaveAdditionalInfoCommand and SaveExpenseNote both use it to persist
                        // changes without submitting.
                        SaveOrSubmitExpenseRequest(ExpenseDetailData, DataForSaveOrSubmit, Description, 1,
                            (r) =>
                            {
                                try
                                {
                                    if (r.ResultSuccess)
                                    {
                                        AppNavigationService.GoBack();
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("additional_information_saved_on_expense_report"), string.Empty);
                                    }
                                    else
                                        DialogService.ShowMessage(r);
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex,true);
                                }
                                finally
                                {
                                    // IsBusy is reset here even though this command never set it.
                                    // SaveOrSubmitExpenseRequest is expected to have set it.
                                    IsBusy = false;
                                }
                            });
                    },
                     _ => !IsBusy));
            }
        }
        /// <summary>
        /// Does the same as DeclineCommand but adds a can-execute check on IsBusy. Both start the
        /// decline flow in ApproveOrDeclineExpense, which opens the reason popup instead of calling
        /// the service.
        /// </summary>
        public ICommand DeclineProjectCommand
        {
            set
            {
                _declineProjectCommand = value;
            }
            get
            {
                return _declineProjectCommand ?? (_declineProjectCommand = new Command(
                    (object obj) =>
                    {
                        ApproveOrDeclineExpense((int)ExpenseActions.Decline);
                    }, _ => !IsBusy));
            }
        }
        /// <summary>
        /// Attached to the approval result popup only when that popup is built with hasDeclines. It
        /// rebuilds the decline reasons from the current selection and shows the decline popup
        /// again.
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            set
            {
                _openDeclinePopupCommand = value;
            }
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            CallDeclineProcess();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }, _ => !IsBusy));
            }
        }
        /// <summary>
        /// Clearing the selection and replacing the popup with an empty view leaves no approval
        /// state behind for the next action. Only after a successful action, when isBackToList is
        /// set, does closing also leave this page.
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            set
            {
                _closeActionPopupCommand = value;
            }
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            IsApprovePopupVisible = false;
                            SelectedExpensesForApprovals.Clear();
                            ApprovePopOverConentview.Content = new ContentView();
                            if(isBackToList)
                            {
                                AppNavigationService.GoBack();
                                // The approval list page is looked up after GoBack so its view
                                // model can be refreshed in place. It is reloaded with filters
                                // applied, and the pull count is refreshed.
                                ApproveExpensePageViewModel exp = AppNavigationService.GetCurrentPage("approveexpenselist").BindingContext as ApproveExpensePageViewModel;
                                exp.IsFromFilter = true;
                                exp.IsReloadRequired = true;
                                exp.LoadApproveExpense(false);
                                RefreshPullCount(2);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }, _ => !IsBusy));
            }
        }
        /// <summary>
        /// Bound to the Approve footer button in approval mode. It has no can-execute check.
        /// CallApproveDeclineServices sets IsBusy for the length of the request.
        /// </summary>
        public ICommand ApproveCommand
        {
            set
            {
                _approveCommand = value;
            }
            get
            {
                return _approveCommand ?? (_approveCommand = new Command(
                    () =>
                    {
                        ApproveOrDeclineExpense((int)ExpenseActions.Approve);
                    }));
            }
        }
        /// <summary>
        /// Bound to the Decline footer button in approval mode. See DeclineProjectCommand for the
        /// flow.
        /// </summary>
        public ICommand DeclineCommand
        {
            set
            {
                _declineCommand = value;
            }
            get
            {
                return _declineCommand ?? (_declineCommand = new Command(
                    () =>
                    {
                        ApproveOrDeclineExpense((int)ExpenseActions.Decline);
                    }));
            }
        }
        /// <summary>
        /// Run from the decline popup's process action once the reasons are chosen. Only steps
        /// marked Decline are sent, and the result popup then lists the declined items.
        /// </summary>
        public ICommand DeclineProcessPopupCommand
        {
            set
            {
                _declineProcessPopupCommand = value;
            }
            get
            {
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            // Decline reasons are matched to steps by report ID. Reasons filled in
                            // the popup are copied onto the steps before sending.
                            List<ExpenseApprovalStep> selectedItems = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                            // A reason is applied to every step with the same report ID, and a
                            // reason with no matching step is ignored. If two reasons share a
                            // PkID, the later one in DeclineReasons wins. For example, reasons for
                            // 42 with notes A and then B leave step 42 with note B.
                            foreach (var decline in DeclineReasons)
                            {
                                foreach (var item in selectedItems)
                                {
                                    if (item.ExpRptID == decline.PkID)
                                    {
                                        item.DeclineReason = decline.Note;
                                    }
                                }
                            }
                            CallApproveDeclineServices(selectedItems, (int)ExpenseActions.Decline, (result, message) =>
                            {
                            // Busy is cleared before the popup opens, so its buttons, which are
                            // disabled while busy, respond at once.
                            IsBusy = false;
                                CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Decline"), hasApprovals: false);
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }, _ => !IsBusy));
            }
        }

        /// <summary>
        /// Runs on the picker page when a row is chosen. SelectedItem then holds the DropDownItem
        /// that was picked.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            set
            {
                _selectedItemCommand = value;
            }
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            DropDownItem selectItem = SelectedItem as DropDownItem;
                            // The drop-down value holds the manager ID as text. It is converted
                            // back to match ApproverManagerList, and the chosen name and ID are
                            // written to the model before the picker page closes.
                            SelectedApproverManager = ApproverManagerList.FirstOrDefault(x => x.ManagerID == Convert.ToInt32(selectItem.Value));
                            // These writes happen even when no manager in the list matches. In
                            // that case SelectedApproverManager becomes null and its setter leaves
                            // the model alone. For example, picking Name "A" with Value "42"
                            // stores A and 42 whether or not ID 42 is still in
                            // ApproverManagerList. A non-numeric Value throws in Convert.ToInt32
                            // and is logged before navigation.
                            ExpenseDetailData.ApprovalManagerName = selectItem.Name;
                            ExpenseDetailData.ApprovalManagerId = Convert.ToInt32(selectItem.Value);
                            AppNavigationService.GoBack();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }, _ => !IsBusy));
            }
        }
        /// <summary>
        /// Bound as the drop-down's TappedCommand. The manager list is fetched again on every tap,
        /// so the picker shows fresh data. The first manager is preselected only when none is
        /// chosen yet.
        /// </summary>
        public ICommand ApproverManagerCommand
        {
            set
            {
                _approverManagerCommand = value;
            }
            get
            {
                return _approverManagerCommand ?? (_approverManagerCommand = new Command(
                    (object obj) =>
                    {
                        try
                        {
                            GetApproverManager(() =>
                            {
                                // Navigation to the selection page is marshalled to the UI thread
                                // because this callback runs when the service responds.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    TitleName = CultureUtility.GetResxNameByValue("Select_Approval_Manager");
                                    // The picker page reuses this view model as its binding
                                    // context, so SelectionList and SelectedItemCommand resolve
                                    // here.
                                    AppNavigationService.NavigateTo<ExpenseDetailPageViewModel>(new Controls.SelectionPage(), this, false);
                                });
                            });
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }, _ => !IsBusy));
            }
        }
        public ICommand ClearCommand
        {
            set
            {
                _clearCommand = value;
            }
            get
            {
                return _clearCommand ?? (_clearCommand = new Command(
                    () =>
                    {
                        // Clearing resets only the model's stored manager. The displayed
                        // ApproverManager text is left as it is.
                        ExpenseDetailData.ApprovalManagerId = null;
                        ExpenseDetailData.ApprovalManagerName = null;
                    }));
            }
        }
        /// <summary>
        /// The parameter is the ExpenseItemInfo bound to the tapped card, so AddEditExpense opens
        /// that entry for editing instead of starting a new one.
        /// </summary>
        public ICommand EditExpenseEntryCommand
        {
            set
            {
                _editExpenseEntryCommand = value;
            }
            get
            {
                return _editExpenseEntryCommand ?? (_editExpenseEntryCommand = new Command<ExpenseItemInfo>(
                    (ExpenseItemInfo expenseItem) =>
                    {
                        try
                        {
                            AddEditExpense(expenseItem);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    },
                     (ExpenseItemInfo _) => !IsBusy));
            }
        }
        /// <summary>
        /// Passing null to AddEditExpense asks the entry page for a new entry. This command has no
        /// can-execute check, but AddEditExpense returns early while IsBusy is set.
        /// </summary>
        public ICommand AddExpenseEntryCommand
        {
            set
            {
                _addExpenseEntryCommand = value;
            }
            get
            {
                return _addExpenseEntryCommand ?? (_addExpenseEntryCommand = new Command(
                    () =>
                    {
                        try
                        {
                            // On an editable report, a description is required before entries can
                            // be added, because it is copied onto the report during navigation.
                            if (isEditable && string.IsNullOrEmpty(Description))
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Required_Description"), string.Empty);
                                return;
                            }
                            AddEditExpense(null);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }));
            }
        }
        /// <summary>
        /// Bound to the Resubmit footer button, which LoadFooterButtons adds only when resubmission
        /// applies.
        /// </summary>
        public ICommand ReSubmitCommand
        {
            set
            {
                _reSubmitCommand = value;
            }
            get
            {
                return _reSubmitCommand ?? (_reSubmitCommand = new Command(
                    () =>
                    {
                        try
                        {
                            EditResubmitExpense();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }));
            }
        }
        /// <summary>
        /// Goes through SubmitExpenseConfirmation, so nothing is sent until the disclaimer is
        /// accepted.
        /// </summary>
        public ICommand SubmitExpenseCommand
        {
            set
            {
                _submitExpenseCommand = value;
            }
            get
            {
                return _submitExpenseCommand ?? (_submitExpenseCommand = new Command(
                    () =>
                    {
                        try
                        {
                            SubmitExpenseConfirmation();
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }));
            }
        }
        /// <summary>
        /// Saves without any confirmation step. SaveSubmitExpense handles both save and submit and
        /// reloads the page on success.
        /// </summary>
        public ICommand SaveExpenseCommand
        {
            set
            {
                _saveExpenseCommand = value;
            }
            get
            {
                return _saveExpenseCommand ?? (_saveExpenseCommand = new Command(
                    () =>
                    {
                        try
                        {
                            SaveSubmitExpense((int)ExpenseActions.Save);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }));
            }
        }
        #endregion PublicCommands

        #region Constructor
        /// <summary>
        /// All setup happens in SetExpenseInitialDetails, which is public so the same instance can
        /// be set up again after a save, submit or resubmit.
        /// </summary>
        public ExpenseDetailPageViewModel(ExpenseReport expense)
        {
            SetExpenseInitialDetails(expense);
        }

        /// <summary>
        /// The report's IDs pick the mode. ExpRptID 0 with ApprovalStepID 0 gives a new,
        /// non-approval report built locally. ExpRptID 42 with ApprovalStepID 7 loads report 42
        /// from the server and shows the approval footer. Running it again shows the details view
        /// and recomputes the flags. Any exception is logged instead of thrown.
        /// </summary>
        public void SetExpenseInitialDetails(ExpenseReport expenseReport)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Expense_report_detail");
                SecondaryCaption = CultureUtility.GetResxNameByValue("Entries");
                // A positive ExpRptID means an existing report that is loaded from the server.
                // Zero means a new report built locally from the given project and vendor.
                editExpense = expenseReport.ExpRptID > 0;
                // A positive ApprovalStepID means the report was opened as an approval item. The
                // footer then shows Cancel, Decline and Approve instead of Save and Submit, and
                // the details grid adds a business unit row.
                isApprovable = expenseReport.ApprovalStepID > 0;
                selectedExpense = expenseReport;

                SecondaryClicked = false;
                // Option 0 shows the details scroll view. Its content is filled in asynchronously
                // later, once both service calls finish.
                LoadNMIOptionsData(0);

                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Manager)
                {
                    // Managers must hold both the edit permission and the requisition-type-scoped
                    // permission. A failure here makes every add, edit, attachment and footer
                    // action unavailable. Other user types keep the default of true.
                    isEditExpensesPermissionMatrix = PermissionCheck.HasPermission("evvalor.com/vms/expenses/edit") && 
                    PermissionCheck.HasPermission("evvalor.com/vms/expenses/limitedviewonly", expenseReport.RequisitionTypeID,
                    (int)Common.Enums.UserType.Manager, true);
                }
                // Both branches end in SupportiveCallsForExpenseDetail. The existing-report path
                // reaches it from the detail callback, and only on success. The new-report path
                // calls it directly.
                if (editExpense)
                {
                    GetExpenseDetails();
                }
                // Create Expense
                else
                {
                    // A new report starts with an empty detail response. Only the project and
                    // vendor are carried over, and the later create-values call fills in the
                    // control properties.
                    ExpenseDetailData = new ExpenseDetailsResponse();
                    ExpenseDetailData.ExpenseReport = new ExpenseReport();
                    //Set the project and vendor id
                    ExpenseDetailData.ExpenseReport.ProjID = expenseReport.ProjID;
                    ExpenseDetailData.ExpenseReport.VendorID = expenseReport.VendorID;
                    // Runs before the create-values call so that isEditable, the custom field mode
                    // and the save and submit flags are ready when ExpenseLoad builds the screen.
                    SetExpenseConfigurationsParameters();
                    SupportiveCallsForExpenseDetail();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }

        /// <summary>
        /// Saves the Notes tab text with action code 1, the same non-submitting action
        /// SaveAdditionalInfoCommand uses.
        /// </summary>
        private void SaveExpenseNote()
        {
            try
            {
                // Returns at once while another request is running, so two quick taps send only
                // one save. IsBusy is cleared in the request callback, not here.
                if (IsBusy) return;
                IsBusy = true;
                // The previous note is kept so it can be restored if the server rejects the save.
                // That way the model never shows an unsaved note as saved.
                string prevNote = ExpenseDetailData.ExpenseReport.Note;
                ExpenseDetailData.ExpenseReport.Note = NoteValue;
                SaveOrSubmitExpenseRequest(ExpenseDetailData, DataForSaveOrSubmit, Description, 1,
                    (r) =>
                    {
                        try
                        {
                            if (r.ResultSuccess)
                            {
                                // On success the page switches back to the primary tab before
                                // confirming.
                                PrimaryTabCommand?.Execute(null);
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("notes_saved_to_expense_report"), string.Empty);
                            }
                            else
                            {
                                ExpenseDetailData.ExpenseReport.Note = prevNote;
                                DialogService.ShowMessage(r);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }
        /// <summary>
        /// nmiOption is 0 for the details view or a TabTypes value cast to int. Both 0 and
        /// (int)TabTypes.Entries are case labels, so Entries cannot be 0. The footer is hidden
        /// first, and only the Notes and Additional Information branches turn it back on. Notes,
        /// Adjustment Track, Track Codes, Attachments and Managed Projects each get a new view
        /// model, or an empty view, on every visit.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                IsFooterContentButtonsVisible = false;
                switch (nmiOption)
                {
                    // Used when the page first opens. It also clears SecondaryClicked, which
                    // GoBackCommand reads to decide between returning to the primary tab and
                    // leaving.
                    case 0:
                        SecondaryClicked = false;
                        DetailContentView.Content = ExpenseDetailsContentScrollview;
                        break;
                    case (int)TabTypes.Entries:
                        DetailContentView.Content = ExpenseEntriesScrollview;
                        break;
                    case (int)TabTypes.Notes:
                        // The Notes and Adjustment Track tabs require a description first. The
                        // return skips switching content, so the current view stays.
                        if (string.IsNullOrEmpty(Description))
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Required_Description"), string.Empty);
                            return;
                        }
                        // The note bindings are set before the notes view is created, so it opens
                        // with the current note and the right editor or caption visibility.
                        SetNotesPageBindingValues();
                        DetailContentView.Content = AppNavigationService.GetContentView(
                            this, new ExpenseNotesPageViewModel());
                        break;
                    case (int)TabTypes.AdjustmentTrack:
                        if (string.IsNullOrEmpty(Description))
                        {
                            DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Required_Description"), string.Empty);
                            return;
                        }
                        if (editExpense)
                        {
                            // The adjustment history exists only for saved reports. A new report
                            // gets an empty view.
                            DetailContentView.Content = AppNavigationService.GetContentView(new AdjustmentTrackPageViewModel(selectedExpense.ExpRptID,ExpenseDetailData.ExpenseReport.ProjID,"E"));
                        }
                        else
                            DetailContentView.Content = new ContentView();
                        break;
                    case (int)TabTypes.TrackCodes:
                        // The options are fixed when the track code view model is created. For
                        // example, IsAssignTrackCode true with a failed manager permission check
                        // hides the assign option and makes the codes read-only, because
                        // isEditableTrackCode also needs the permission.
                        int projID = ExpenseDetailData.ExpenseReport.ProjID;
                        // The track code options also require the manager permission check, not
                        // just the server flags.
                        bool shouldDisplayAssignTrackCodeOption = DataForSaveOrSubmit.IsAssignTrackCode && isEditExpensesPermissionMatrix;
                        bool shouldDisplayAddTrackCodeOption = DataForSaveOrSubmit.IsAddTrackCode && isEditExpensesPermissionMatrix;
                        bool isEditableTrackCode = isEditable && isEditExpensesPermissionMatrix;
                        TrackCodeViewModel = new TrackCodePageViewModel(projID,shouldDisplayAssignTrackCodeOption, shouldDisplayAddTrackCodeOption, isEditableTrackCode);
                        TrackCodeViewModel.ModuleType = Module.Expenses;
                        DetailContentView.Content = AppNavigationService.GetContentView(TrackCodeViewModel);
                        break;
                    case (int)TabTypes.Attachments:
                        // Reset on every visit so a previous permission result never carries over.
                        canAddAttachment = false;
                        // For a saved report, adding attachments needs the server's Edit
                        // visibility as well as add/save rights. For a new one, add/save rights
                        // and the permission check are enough.
                        if (editExpense && isEditExpensesPermissionMatrix)
                        {
                            // For a saved report, attachments can be added only when the report is
                            // editable, control properties are loaded, Edit is visible and
                            // canAddAndSave is true. With all of these, canAddAttachment becomes
                            // true. If any one is false, it stays false.
                            if (isEditable && ExpenseDetailData.ExpenseControlProperties != null)
                            {

                                if (ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility && canAddAndSave.Value)
                                {
                                    canAddAttachment = true;
                                }

                            }
                        }
                        else
                        {
                            if (isEditable && canAddAndSave.Value && isEditExpensesPermissionMatrix)
                            {
                                canAddAttachment = true;
                            }
                        }
                        // Delete is offered only when the report is editable and the server allows
                        // it. Viewing is read-only unless the page is in edit mode.
                        AttachmentsVM = new AttachmentsPageViewModel(selectedExpense.ExpRptID,
                            (int)Module.Expenses, !IsEditMode, false, ExpenseDetailData.ExpenseControlProperties != null && isEditable ? ExpenseDetailData.ExpenseControlProperties.DeleteAttachmentVisibility : false, false, (bool)canAddAttachment);
                        DetailContentView.Content = AppNavigationService.GetContentView(AttachmentsVM);
                        break;
                    case (int)TabTypes.AdditionalInformation:
                        // The footer shows only when custom fields are in edit mode.
                        IsFooterContentButtonsVisible = CustomFieldsVM.IsUdfEditVisible;
                        // A new ObservableCollection is made from the report's fields on each
                        // visit. CustomFieldsVM therefore always shows the current
                        // ExpenseDetailData list, including fields that ExpenseLoad took from the
                        // create-values response.
                        CustomFieldsVM.CustomFields = ExpenseDetailData.ExpenseCustomFields.ToObservableCollection();
                        CustomFieldsVM.IsVisibleNoRecords = (ExpenseDetailData.ExpenseCustomFields.Count == 0);
                        DetailContentView.Content = AppNavigationService.GetContentView(
                            this, CustomFieldsVM);
                        break;
                    case (int)TabTypes.ManagedProjects:
                        DetailContentView.Content = AppNavigationService.GetContentView(
                            this, new ManagedProjectPageViewModel());
                        break;
                    // Tab IDs not handled above leave the current content in place, with the
                    // footer hidden.
                    default:
                        IsFooterContentButtonsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }
       
        /// <summary>
        /// Works out the Notes tab display from isEditable, the control properties and the stored
        /// note. Example: a read-only report with note "abc" shows the caption "abc" and hides the
        /// no-data caption, the editor and the footer. An editable report with Save visible shows
        /// the editor holding "abc", the Save note button and the footer, and hides both captions.
        /// </summary>
        private void SetNotesPageBindingValues()
        {
            try
            {
                // The editor appears only on an editable report where Save or Edit is visible.
                // Otherwise the note shows as a caption, or as the no-data caption when it is
                // empty.
                bool showEditor = isEditable && (ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility);
                NotesCaptionVisible = !showEditor;
                if (NotesCaptionVisible)
                {
                    NotesCaptionVisible = !string.IsNullOrEmpty(ExpenseDetailData.ExpenseReport.Note);
                }
                NoteCaption = !string.IsNullOrEmpty(ExpenseDetailData.ExpenseReport.Note) ? ExpenseDetailData.ExpenseReport.Note : string.Empty;
                NotesNoDataCaptionVisible = !showEditor && string.IsNullOrEmpty(ExpenseDetailData.ExpenseReport.Note);
                NoteValue = !string.IsNullOrEmpty(ExpenseDetailData.ExpenseReport.Note) ? ExpenseDetailData.ExpenseReport.Note : string.Empty;
                NotesValueVisible = showEditor;
                SaveNoteButtonVisibility = showEditor;
                IsFooterContentButtonsVisible = SaveNoteButtonVisibility;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }

        /// <summary>
        /// Fetches an existing report. The request's identity fields depend on role, and the
        /// response replaces ExpenseDetailData before the create-values call runs.
        /// </summary>
        private void GetExpenseDetails()
        {
            // IsBusy stays set until this request's callback finishes, in its finally block.
            IsBusy = true;
            ExpenseDetailsRequest request = new ExpenseDetailsRequest { 
                LoggedonUser = App.UserSession.LoggedonUser 
            };
            if (isResource)
            {
                request.ResourceID = App.UserSession.CurrentUserInfo.ResourceID;
            }
            if (isManager)
            {
                request.ContactID = App.UserSession.CurrentUserInfo.ContactID;
            }
            // Example: with selectedExpense.VendorID 0 and a loaded detail with VendorID 15, the
            // request sends 15. When neither is positive, the session's VendorID is used.
            if (isSupplier)
            {
                request.ContactID = App.UserSession.CurrentUserInfo.ContactID;
                // The vendor is taken from the first positive source: first the selected report,
                // then any loaded detail, then the session's vendor.
                request.VendorID = selectedExpense.VendorID > 0 ? selectedExpense.VendorID :
                    ExpenseDetailData != null && ExpenseDetailData.ExpenseReport != null && ExpenseDetailData.ExpenseReport.VendorID > 0 ? ExpenseDetailData.ExpenseReport.VendorID :
                    App.UserSession.CurrentUserInfo.VendorID;
            }
            // A new report has no ID, so the request is sent without ExpenseReportID.
            if (selectedExpense.ExpRptID > 0) {
                request.ExpenseReportID = selectedExpense.ExpRptID;
            }
            request.ClientID = App.UserSession.CurrentUserInfo.ClientID;
            ServiceCaller.CallHostService<ExpenseDetailsRequest, ExpenseDetailsResponse>
                (request, "GetExpenseDetailsRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            IsVisibleNoRecords = false;
                            // The whole response replaces ExpenseDetailData. Any local edits made
                            // to the previous object are dropped on reload.
                            ExpenseDetailData = response;
                            ApproverManager = ExpenseDetailData.ApprovalManagerName;
                            ManagedProject = ExpenseDetailData.ManagedProject;
                            // ShowNODataLabel reflects the report's own custom fields, before
                            // ExpenseLoad may fill them from the create-values response.
                            ShowNODataLabel = (ExpenseDetailData.ExpenseCustomFields.Count == 0);
                            // Must follow the assignment above, because it reads the new status,
                            // project status and save and submit flags from ExpenseDetailData.
                            SetExpenseConfigurationsParameters();
                            if (ExpenseDetailData.ExpenseItems.Count > 0)
                            {
                                foreach (var expenseDetail in ExpenseDetailData.ExpenseItems)
                                {
                                    // Every loaded entry is tagged Editable so the entry page
                                    // treats it as an existing line rather than a new one.
                                    expenseDetail.operationID = OperationMode.Editable.ToString();
                                }
                            }
                            // The second call and the grid build run only on success. On failure
                            // the screen keeps whatever content it had before.
                            SupportiveCallsForExpenseDetail();
                        }
                        else
                            DialogService.ShowMessage(response);
                    }

                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex,true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Derives isEditable, the custom field mode and the save and submit flags from
        /// ExpenseDetailData and the session. It runs before the create-values call, so it reads no
        /// control properties. Example: an existing report with status Saved or Declined under an
        /// active project is editable. The same report with any other status, or under a terminated
        /// project, is not. A new report always starts editable.
        /// </summary>
        private void SetExpenseConfigurationsParameters()
        {
            try
            {
                // A new report is always editable. An existing one is editable only while its
                // status is Created or DeclinedOrRejected.
                isEditable = !editExpense || (editExpense && (
                ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Saved) || ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Declined)));

                // A terminated project locks the report whatever its status.
                if (ExpenseDetailData.ProjectStatusID == (int)ProjectStatusType.Terminated) {
                    // Only isEditable is forced off here. isEditableAdditionalInfo below is worked
                    // out without looking at the project status.
                    isEditable = false;
                }
                // Additional information (custom fields) follows the same status rule as
                // isEditable, but is also gated by the manager permission check. It ignores the
                // terminated-project rule.
                isEditableAdditionalInfo = isEditExpensesPermissionMatrix && (!editExpense || (editExpense && (
                   ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Saved) || ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Declined))));

                if (isEditableAdditionalInfo)
                {
                    CustomFieldsVM.IsUdfEditVisible = true;
                    CustomFieldsVM.IsUdfListVisible = false;
                }
                else
                {
                    CustomFieldsVM.IsUdfEditVisible = false;
                    CustomFieldsVM.IsUdfListVisible = true;
                }
                // For a new report under agreement-level permissions, a single
                // AllowToSubmitExpense flag drives both add/save and submit.
                if (!editExpense && App.ApplicationDataViewModel is AgreementLevelPermissionsResponse accessList)
                {
                    // Both flags get the same value. For example, a new report whose
                    // agreement-level response has AllowToSubmitExpense false gets both false, and
                    // the custom field override in the else branch never runs.
                    canAddAndSave = canSubmit = accessList.AllowToSubmitExpense;
                }
                else
                {
                    // A manager on an existing report gets per-report save and submit flags from
                    // the server. Every other case uses the session user's AllowToSubmitExpense.
                    canAddAndSave = isManager && editExpense ? ExpenseDetailData.CanUserSaveExpenseReport : App.UserSession.CurrentUserInfo.UserPermissions.AllowToSubmitExpense;
                    canSubmit = isManager && editExpense ? ExpenseDetailData.CanUserSubmitExpenseReport : App.UserSession.CurrentUserInfo.UserPermissions.AllowToSubmitExpense;
                    // If the user can save or submit, the custom fields become editable again by
                    // status alone. This overrides the permission-matrix gate applied above.
                    if (canAddAndSave.HasValue && canAddAndSave.Value || canSubmit.HasValue && canSubmit.Value)
                    {
                        // Example: a manager with a failed permission check, on a Saved report
                        // where CanUserSaveExpenseReport is true, ends with
                        // isEditableAdditionalInfo true and the custom field edit view shown.
                        isEditableAdditionalInfo = !editExpense || (editExpense && (
                       ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Saved) || ExpenseDetailData.ExpenseReportStatusID.Equals((int)ExpenseStatusType.Declined)));

                        if (isEditableAdditionalInfo)
                        {
                            CustomFieldsVM.IsUdfEditVisible = true;
                            CustomFieldsVM.IsUdfListVisible = false;
                        }
                        else
                        {
                            CustomFieldsVM.IsUdfEditVisible = false;
                            CustomFieldsVM.IsUdfListVisible = true;
                        }
                    }
                }
            
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }

        /// <summary>
        /// The second stage of every load. It fetches the create-values data, then either goes
        /// straight to ExpenseLoad or loads the approval managers first.
        /// </summary>
        private void SupportiveCallsForExpenseDetail()
        {
            GetDataForSaveAndSubmitExpense(() =>
            {
                try
                {
                    // The approval manager list is fetched before loading only when the picker is
                    // visible, approval is required, and no manager is chosen yet. In that case
                    // GetApproverManager preselects the first manager. Otherwise the load goes
                    // ahead directly.
                    if (DataForSaveOrSubmit != null && DataForSaveOrSubmit.ApprovalManager != null &&
                        DataForSaveOrSubmit.ApprovalManager.IsVisible && string.IsNullOrWhiteSpace(ApproverManager) &&
                        (DataForSaveOrSubmit.ExpenseApprovalRequired ?? false))
                    {
                        GetApproverManager(() => { ExpenseLoad(); });
                    }
                    else
                    {
                        ExpenseLoad();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex,true);
                } 
            });
        }

        /// <summary>
        /// The last stage of the load chain, always reached from a service callback once the
        /// create-values data has been requested.
        /// </summary>
        private void ExpenseLoad()
        {
           // When the detail call leaves the project name empty, as it does for a new report, the
           // name is taken from the create-values response.
           if (string.IsNullOrEmpty(ExpenseDetailData.ExpenseReport.ProjName))
            {
                ExpenseDetailData.ExpenseReport.ProjName = DataForSaveOrSubmit.ProjectName;
            }
            // Custom fields come from the create-values response only when the report itself
            // returned none. This keeps any values already saved on the report.
            if (ExpenseDetailData.ExpenseCustomFields.Count == 0)
            {
                ExpenseDetailData.ExpenseCustomFields = DataForSaveOrSubmit.ExpenseUserDefinedFields;
            }
            // A rejected or terminated resource overrides every other editability rule for this
            // screen.
            if (DataForSaveOrSubmit.ISResourceRejectedOrTerminated) {
                isEditable = false;
            }
            // The order matters. The details grid and footer use isEditable before
            // LoadExpenseItemGrid may clear it. LoadMoreInfoData reads the final isEditable to
            // decide whether the Track Codes tab appears, and it also clears IsBusy at the end of
            // the load.
            LoadExpenseDetailsGrid();
            LoadExpenseItemGrid();
            LoadMoreInfoData();

        }

        /// <summary>
        /// Builds the Entries tab content and applies the last editability rules. For example, an
        /// existing editable report with Edit and Save visible and the permission granted gets an
        /// Add Entry button. If Edit were hidden, isEditable becomes false and the cards are drawn
        /// in the read-only colours.
        /// </summary>
        private void LoadExpenseItemGrid()
        {
            ExpenseEntriesGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                RowSpacing = 0
            };
            ExpenseEntriesScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            ExpenseEntriesScrollview.Content = ExpenseEntriesGrid;
            ExpenseEntriesGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            if (editExpense)
            {
                if (isEditable && ExpenseDetailData.ExpenseControlProperties != null && ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility && isEditExpensesPermissionMatrix)
                {
                    if (ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)
                    {
                        var addEntryButton = new Button
                        {
                            Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                            Text = CultureUtility.GetResxNameByValue("Add_Entry"),
                            Command = AddExpenseEntryCommand,
                            AutomationId = "ExpenseDetailAddEntryButton",
                            Margin = new Thickness(0,0,0,20)
                        };
                        ExpenseEntriesGrid.Children.Add(addEntryButton);
                    }
                }
                else
                {
                    // When an existing report can't show an Add Entry button, it is also treated
                    // as read-only for the rest of the screen. Cards, notes and the footer all
                    // read isEditable after this point, so this method must run after
                    // LoadExpenseDetailsGrid has built the header with the earlier value.
                    isEditable = false;
                }
            }
            else
            {
                if (isEditable)
                {
                    if (ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)
                    {
                        if (isEditExpensesPermissionMatrix)
                        {
                            var addEntryButton = new Button
                            {
                                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                                Text = CultureUtility.GetResxNameByValue("Add_Entry"),
                                Command = AddExpenseEntryCommand,
                                AutomationId = "ExpenseDetailAddEntryButton",
                                Margin = new Thickness(0, 0, 0, 20)
                            };
                            ExpenseEntriesGrid.Children.Add(addEntryButton);
                        }
                        else
                        {
                            // For a new report, lacking the edit permission or both Save and
                            // Submit visibility also turns the screen read-only.
                            isEditable = false;
                        }
                    } else
                    {
                        isEditable = false;
                    }
                }
            }
            // With no entries, neither the sort bar nor the list is built, and only the Add Entry
            // button, if there is one, appears. When entries exist, isTrackCode needs the
            // requirement flag and a non-empty name. For example, track code names "" and "X" with
            // the requirement on give true, while all-empty names give false even when required.
            if (ExpenseDetailData.ExpenseItems != null && ExpenseDetailData.ExpenseItems.Any())
            {
                // The track-code sort option and the track-code row in each card appear only when
                // the report requires track codes and at least one entry actually carries a track
                // code name.
                isTrackCode = (ExpenseDetailData.IsExpenseTrackCodeRequired && ExpenseDetailData.ExpenseItems != null && ExpenseDetailData.ExpenseItems.Any(p => !string.IsNullOrEmpty(p.TrackCodeName)));
                var gridSortOptions = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0
                };
                gridSortOptions.RowDefinitions.Add(new RowDefinition { Height = 40 });
                gridSortOptions.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                // The sort bar sits in row 1 of the entries grid. Row 0 is reserved for the Add
                // Entry button, whether or not that button is added.
                Grid.SetRow(gridSortOptions, 1);
                ExpenseEntriesGrid.Children.Add(gridSortOptions);
                gridSortOptions.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                gridSortOptions.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                gridSortOptions.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                if (isTrackCode)
                {
                    gridSortOptions.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                }
                // Column 0 holds the Sort by label, 1 Date, 2 Category and 3 Track Code when
                // present. The counter advances in that order so each option lands in its own
                // column.
                var columnindex = 0;
                var sortBy = new Label()
                {
                    Text = CultureUtility.GetResxNameByValue("Sort_by_dot"),
                    Style = (Style)Application.Current.Resources["DetailLabelFontBold"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    AutomationId = "expenseDetailSortbydot",
                    Margin = new Thickness(5,0,8,0)
                };
                Grid.SetColumn(sortBy, 0);
                gridSortOptions.Children.Add(sortBy);
                columnindex++;
                gridSortOptions.Children.Add(CreateSortDateOption(columnindex));
                columnindex++;
                gridSortOptions.Children.Add(CreateSortCategoryOption(columnindex));
                columnindex++;

                if (isTrackCode)
                {
                    gridSortOptions.Children.Add(CreateSortTrackCodeOption(columnindex));
                    columnindex++;
                }
                ExpenseEntriesStackLayout = new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                // It spans 4 columns even when only 3 sort columns exist. Spanning past the last
                // column is harmless, and the same value then covers the track-code case.
                Grid.SetColumnSpan(ExpenseEntriesStackLayout, 4);
                Grid.SetRow(ExpenseEntriesStackLayout, 1);
                gridSortOptions.Children.Add(ExpenseEntriesStackLayout);
                // The entries grid always starts sorted by date. This call also creates the first
                // item layout, so ExpenseEntriesStackLayout must exist before it runs.
                SortBySelectedTab(TabTypes.Date);

            }
        }

        /// <summary>
        /// Sorts a copy of ExpenseDetailData.ExpenseItems and rebuilds the list, so the source
        /// order is never changed.
        /// </summary>
        private void SortBySelectedTab(TabTypes tabType)
        {
            // Resetting all three flags before setting one keeps the radio-style indicators bound
            // to them mutually exclusive.
            ExpenseItems = new ObservableCollection<ExpenseItemInfo>();
            IsDateTabSelected = false;
            IsTrackCodeSelected = false;
            IsCategorySelected = false;
            // selectedTab must be set before LoadEntriesGrid. The item template reads it when each
            // card is built to decide which row gets highlighted.
            selectedTab = tabType;
            switch (tabType)
            {
                case TabTypes.Date:
                    IsDateTabSelected = true;
                    // The newest entries come first. When an item has no ExpenseDt, its EndDate is
                    // used as the sort key, so items with only an end date still fall into the
                    // date order rather than grouping as null.
                    ExpenseItems = ExpenseDetailData.ExpenseItems.OrderByDescending(p => p.ExpenseDt == null ? p.EndDate : p.ExpenseDt).ToObservableCollection();
                    break;
                case TabTypes.Category:
                    IsCategorySelected = true;
                    // OrderBy is stable, so entries with the same category keep their loaded
                    // order.
                    ExpenseItems = ExpenseDetailData.ExpenseItems.OrderBy(p => p.ExpItemDesc).ToObservableCollection();
                    break;
                case TabTypes.TrackCode:
                    IsTrackCodeSelected = true;
                    // Entries with a null track code name sort before any named ones, and equal
                    // names keep their loaded order.
                    ExpenseItems = ExpenseDetailData.ExpenseItems.OrderBy(p => p.TrackCodeName).ToObservableCollection();
                    break;
            }
            // A new StackLayout is bound every time the sort changes. ExpenseItems is replaced
            // rather than reordered in place, so the old binding would still point at the previous
            // collection.
            LoadEntriesGrid();
        }
        /// <summary>
        /// BindableLayout creates each card from the template as it adds the item. GetTemplateGrid
        /// therefore reads selectedTab, isEditable and isTrackCode at that moment, and a later
        /// change to those fields shows only after the next rebuild.
        /// </summary>
        private void LoadEntriesGrid()
        {
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                return GetTemplateGrid();
            });
            StackLayout stackLayout = new StackLayout();
            BindableLayout.SetItemsSource(stackLayout, ExpenseItems);
            BindableLayout.SetItemTemplate(stackLayout, dataTemplate);
            ExpenseEntriesStackLayout.Content = stackLayout;
        }

        /// <summary>
        /// Builds one entry card. BindableLayout sets the card's binding context to its
        /// ExpenseItemInfo, so the bindings by name resolve against that entry. Column 1, 48 units
        /// wide, holds the edit image.
        /// </summary>
        private Frame GetTemplateGrid()
        {
            var expListFrame = new Frame
            {
                Style = (Style)Application.Current.Resources["panelContainer_frameBlue"],
                Padding = new Thickness(2)
            };
            var gridExpItemsList = new Grid
            {
                BackgroundColor = (Color)Application.Current.Resources["Color_0D3267B0"],
                Padding = new Thickness(14, 12, 13, 12),
                RowSpacing = 0
            };

            // Editable reports get different border and background colours, so editable and
            // read-only cards look different.
            if (isEditable)
            {
                expListFrame.BorderColor = (Color)Application.Current.Resources["Color_FB9800"];
                gridExpItemsList.BackgroundColor = (Color)Application.Current.Resources["Color_FFFBF8"];
                expListFrame.BackgroundColor = (Color)Application.Current.Resources["Color_FCFCFC"];
            }
            gridExpItemsList.Padding = new Thickness(14, 12, 13, 12);
            gridExpItemsList.RowSpacing = 0;
            gridExpItemsList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //0
            gridExpItemsList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //1
            gridExpItemsList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //2 Track Code
            gridExpItemsList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //3 Business Unit Name
            gridExpItemsList.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridExpItemsList.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridExpItemsList.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });
            int rowCount = 0;
            if (selectedTab == TabTypes.Date)
            {
                // The three SetX helpers are chained so each one gets the next free row index from
                // the one before and returns it. The order is always Date, Category, Track Code,
                // Business Name. Only the third argument moves: it marks which row belongs to the
                // active sort tab, so that row gets the highlight colour. SetTrackCode adds no row
                // when isTrackCode is false. So after this chain rowCount is 3 without track codes
                // and 4 with them.
                rowCount = SetBusineessName(SetTrackCode((SetCategory(SetDate(rowCount, gridExpItemsList, true), gridExpItemsList)), gridExpItemsList), gridExpItemsList);
            }
            else if (selectedTab == TabTypes.Category)
            {
                rowCount = SetBusineessName(SetTrackCode((SetCategory(SetDate(rowCount, gridExpItemsList), gridExpItemsList, true)), gridExpItemsList), gridExpItemsList);
            }
            else if (selectedTab == TabTypes.TrackCode)
            {
                rowCount = SetBusineessName(SetTrackCode((SetCategory(SetDate(rowCount, gridExpItemsList), gridExpItemsList)), gridExpItemsList, true), gridExpItemsList);
            }

            // The rate row follows the rows the sort chain used. With Date sort and no track codes
            // the chain returns 3, so the rate goes in row 3 and the amount in row 4. With track
            // codes they move to rows 4 and 5.
            var conRateValueSpan = new Span { AutomationId = "ExpenseDetailConRateValue" };
            conRateValueSpan.SetBinding(Span.TextProperty, "CurrencyRate");
            var conRateLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                AutomationId = "ExpenseDetailConRateLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span {Text = CultureUtility.GetResxNameByValue("CON_RATE", true), Style = (Style) Application.Current.Resources["ApproveSpan"],AutomationId = "ExpenseDetailConRateSpan" },
                        conRateValueSpan,
                    }
                }
            };
            // The rate and amount labels follow whatever rows the sort-specific chain used, so
            // they use the running rowCount rather than fixed indices.
            Grid.SetRow(conRateLabel, rowCount++);
            gridExpItemsList.Children.Add(conRateLabel);

            var amountValueSpan = new Span { AutomationId = "ExpenseDetailAmountValue" };
            amountValueSpan.SetBinding(Span.TextProperty, "OrigAmtPayCurrency_dv");
            var amountLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                AutomationId = "ExpenseDetailAmountLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span {Text = CultureUtility.GetResxNameByValue("Amount", true), Style = (Style) Application.Current.Resources["ApproveSpan"], AutomationId = "ExpenseDetailAmountSpan" },
                        amountValueSpan,
                    }
                }
            };

            Grid.SetRow(amountLabel, rowCount++);

            gridExpItemsList.Children.Add(amountLabel);

            var buttonGrid = new ContentView { 
                HorizontalOptions = LayoutOptions.FillAndExpand, 
                VerticalOptions = LayoutOptions.FillAndExpand 
            };
            var buttonTapGesture = new TapGestureRecognizer()
            {
                Command = EditExpenseEntryCommand
            };
            // Binding the parameter to "." hands the whole ExpenseItemInfo of this template
            // instance to EditExpenseEntryCommand. That is how the tapped entry reaches
            // AddEditExpense.
            buttonTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            buttonGrid.GestureRecognizers.Add(buttonTapGesture);
            var buttonImage = new Image
            {
                Style = (Style)Application.Current.Resources["panelContainer_buttonBlue"],
            };
            // The same recognizer is attached to both the container and the image, so a tap on
            // either one opens the entry.
            buttonImage.GestureRecognizers.Add(buttonTapGesture);
            buttonGrid.Content = buttonImage;
            Grid.SetRow(buttonGrid, 0);
            // The row span must match the rows actually filled. Without track codes that is date,
            // category, business name, rate and amount, which is 5. With track codes it is 6. The
            // grid declares only 5 row definitions, so with track codes the amount label lands in
            // a sixth, implicit row. The span tracks that count so the edit tap target covers the
            // whole card.
            Grid.SetRowSpan(buttonGrid, isTrackCode ? 6 : 5);
            Grid.SetColumn(buttonGrid, 1);
            gridExpItemsList.Children.Add(buttonGrid);
            expListFrame.Content = gridExpItemsList;
            return expListFrame;
        }
        /// <summary>
        /// Adds the date line at the given row and returns the next row index. IsgroupBy true
        /// colours both the caption and the value with the highlight colour. False uses the normal
        /// text colour.
        /// </summary>
        private int SetDate(int rowCount, Grid gd, bool IsgroupBy = false)
        {
            var dateValueSpan = new Span { AutomationId = "ExpenseDetailDateSpanValue", TextColor = IsgroupBy ? (Color)Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"] };
            dateValueSpan.SetBinding(Span.TextProperty, "ExpenseFinalDisplayedDate");
            var dateLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                AutomationId = "ExpenseDetailDateLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                        {
                            new Span {Text = CultureUtility.GetResxNameByValue("Date", true), Style = (Style) Application.Current.Resources["ApproveSpan"],AutomationId = "ExpenseDetailDateSpan",TextColor = IsgroupBy ?  (Color) Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"]},
                            dateValueSpan,
                        }
                }
            };
            Grid.SetRow(dateLabel, rowCount);
            gd.Children.Add(dateLabel);
            rowCount++;
            return rowCount;
        }

        /// <summary>
        /// When isTrackCode is false this adds nothing and returns rowCount unchanged, so the lines
        /// after it move up one row.
        /// </summary>
        private int SetTrackCode(int rowCount, Grid gd, bool IsgroupBy = false)
        {
            if (isTrackCode)
            {
                var trackCodeValueSpan = new Span { AutomationId = "ExpenseDetailSetTrackCodeLabelSpanValue", TextColor = IsgroupBy ? (Color)Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"] };
                trackCodeValueSpan.SetBinding(Span.TextProperty, "TrackCodeName");
                var trackCodeLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                    AutomationId = "ExpenseDetailSetTrackCodeLabel",
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span {Text = CultureUtility.GetResxNameByValue("Track_Code", true), Style = (Style) Application.Current.Resources["ApproveSpan"],AutomationId = "ExpenseDetailSetTrackCodeLabelSpan", TextColor = IsgroupBy ?  (Color) Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"]},
                            trackCodeValueSpan,
                        }
                    }
                };
                // StackLayout.IsVisibleProperty is the VisualElement property reached through
                // StackLayout, so the binding works on this label. The label shows only while the
                // entry's IsEmptyTrackCode is true.
                trackCodeLabel.SetBinding(StackLayout.IsVisibleProperty, "IsEmptyTrackCode");
                Grid.SetRow(trackCodeLabel, rowCount);
                gd.Children.Add(trackCodeLabel);
                rowCount++;
            }
            return rowCount;
        }

        /// <summary>
        /// Adds the category line, bound to ExpItemDesc, the same field the Category sort orders
        /// by.
        /// </summary>
        private int SetCategory(int rowCount, Grid gd, bool IsgroupBy = false)
        {
            var categoryValueSpan = new Span { AutomationId = "ExpenseDetailSetCategoryLabelSpanValue", TextColor = IsgroupBy ? (Color)Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"] };
            categoryValueSpan.SetBinding(Span.TextProperty, "ExpItemDesc");
            var categoryLabel = new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                AutomationId = "ExpenseDetailSetCategoryLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                        {
                            new Span {Text = CultureUtility.GetResxNameByValue("Category", true),Style = (Style)Application.Current.Resources["ApproveSpan"],AutomationId = "ExpenseDetailSetCategoryLabelSpan", TextColor = IsgroupBy ? (Color) Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"]},
                            categoryValueSpan,
                        }
                }

            };
            Grid.SetRow(categoryLabel, rowCount);
            gd.Children.Add(categoryLabel);
            rowCount++;
            return rowCount;
        }
        /// <summary>
        /// Unlike the other lines, the caption text here is also bound from the entry. This line is
        /// never highlighted, because every call leaves IsgroupBy at its default.
        /// </summary>
        private int SetBusineessName(int rowCount, Grid gd, bool IsgroupBy = false)
        {
            var businessNameCaptionSpan = new Span { Style = (Style)Application.Current.Resources["ApproveSpan"], AutomationId = "ExpenseDetailSetBusinessNameLabelSpan", TextColor = IsgroupBy ? (Color)Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"] };
            businessNameCaptionSpan.SetBinding(Span.TextProperty, "BusinessNameCaption");
            var businessNameValueSpan = new Span { AutomationId = "ExpenseDetailSetBusinessNameLabelSpanValue", TextColor = IsgroupBy ? (Color)Application.Current.Resources["Color_293F96"] : (Color)Application.Current.Resources["Color_CC444444"] };
            businessNameValueSpan.SetBinding(Span.TextProperty, "BusinessNameValue");
            var labelBusinessUnitName = new Label
            {
                Style = (Style)Application.Current.Resources["panelDataTextLabel"],
                AutomationId = "ExpenseDetailSetBusinessNameLabel",
                FormattedText = new FormattedString
                {
                    Spans =
                        {
                            businessNameCaptionSpan,
                            businessNameValueSpan,
                        }
                }

            };
            Grid.SetRow(labelBusinessUnitName, rowCount);
            gd.Children.Add(labelBusinessUnitName);
            rowCount++;
            return rowCount;
        }

        /// <summary>
        /// One tap recognizer is shared by the label, the circle and their container, so a tap on
        /// any of them sorts by date. The boxed TabTypes.Date parameter reaches the
        /// Command&lt;TabTypes&gt; handler.
        /// </summary>
        private StackLayout CreateSortDateOption(int i)
        {
            var container = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var checkUnchecked = new Controls.CheckUncheckedCircle
            {
                HeightRequest = 22,
                WidthRequest = 22,
                AutomationId = "ExpenseDetailEntryDateRadioButton"
            };
            checkUnchecked.SetBinding(Controls.CheckUncheckedCircle.IsCheckedProperty, "IsDateTabSelected");
            container.Children.Add(checkUnchecked);

            var label = new Label
            {
                Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                AutomationId = "ExpenseDetailEntryDateTabLabel",
                Text = CultureUtility.GetResxNameByValue("Date", false)
            };
            container.Children.Add(label);
            var labelTapGesture = new TapGestureRecognizer()
            {
                Command = SortExpenseEntryTabCommand,
                CommandParameter = TabTypes.Date
            };
            label.GestureRecognizers.Add(labelTapGesture);
            container.GestureRecognizers.Add(labelTapGesture);
            checkUnchecked.GestureRecognizers.Add(labelTapGesture);
            Grid.SetColumn(container, i);
            return container;
        }
        /// <summary>
        /// Same layout as the Date option, bound to IsCategorySelected and sorting by category.
        /// </summary>
        private StackLayout CreateSortCategoryOption(int i)
        {
            var container = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var checkUnchecked = new Controls.CheckUncheckedCircle
            {
                HeightRequest = 22,
                WidthRequest = 22,
                AutomationId = "ExpenseDetailEntryCategoryRadioButton"
            };
            checkUnchecked.SetBinding(Controls.CheckUncheckedCircle.IsCheckedProperty, "IsCategorySelected");
            container.Children.Add(checkUnchecked);

            var label = new Label
            {
                Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                AutomationId = "ExpenseDetailEntryCategoryTabLabel",
                Text = CultureUtility.GetResxNameByValue("Category", false)
            };
            container.Children.Add(label);
            var labelTapGesture = new TapGestureRecognizer()
            {
                Command = SortExpenseEntryTabCommand,
                CommandParameter = TabTypes.Category
            };
            label.GestureRecognizers.Add(labelTapGesture);
            container.GestureRecognizers.Add(labelTapGesture);
            checkUnchecked.GestureRecognizers.Add(labelTapGesture);

            Grid.SetColumn(container, i);
            return container;
        }

        /// <summary>
        /// Same layout again for track codes. LoadExpenseItemGrid adds it only when isTrackCode is
        /// true.
        /// </summary>
        private StackLayout CreateSortTrackCodeOption(int i)
        {
            var container = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var checkUnchecked = new Controls.CheckUncheckedCircle
            {
                HeightRequest = 22,
                WidthRequest = 22,
                AutomationId = "ExpenseDetailEntryTrackCodeRadioButton"
            };
            checkUnchecked.SetBinding(Controls.CheckUncheckedCircle.IsCheckedProperty, "IsTrackCodeSelected");
            container.Children.Add(checkUnchecked);

            var label = new Label
            {
                Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"],
                AutomationId = "ExpenseDetailEntryTrackCodeTabLabel",
                Text = CultureUtility.GetResxNameByValue("Track_Code", false)
            };
            container.Children.Add(label);
            var labelTapGesture = new TapGestureRecognizer()
            {
                Command = SortExpenseEntryTabCommand,
                CommandParameter = TabTypes.TrackCode
            };
            label.GestureRecognizers.Add(labelTapGesture);
            container.GestureRecognizers.Add(labelTapGesture);
            checkUnchecked.GestureRecognizers.Add(labelTapGesture);

            Grid.SetColumn(container, i);
            return container;
        }
        /// <summary>
        /// Builds the details grid and then the footer. The rows run ID, Description, Approval
        /// Manager, Resource, Project Version, Project, Business Unit (approval mode only), Expense
        /// Date, Will Pay Amount, and Customer or Division. rCount advances after each row,
        /// including the approval manager row when nothing is placed there.
        /// </summary>
        private void LoadExpenseDetailsGrid()
        {
            ExpenseDetailsContent = new ContentView();
            ExpenseDetailsContentScrollview.Content = ExpenseDetailsContent;
            ExpenseDetailsContentScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
            ExpenseDetailsStackLayout = new StackLayout();
            int rCount = 0;
            // Reading the description from the report here means every rebuild shows the stored
            // text, replacing anything typed but not saved.
            Description = ExpenseDetailData != null && ExpenseDetailData.ExpenseReport != null ? ExpenseDetailData.ExpenseReport.ExpRptDesc : string.Empty;
            ExpenseDetailsGrid = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                RowSpacing = 0
            };
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            // The business unit row exists only in approval mode, and rCount below skips it
            // otherwise.
            if (isApprovable)
            {
                ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Business Unit
            }
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Expense Date
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Will Pay Amount
            ExpenseDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //Customer/Division


            // A new report has ID 0, which shows as blank instead of 0.
            var expenseIdLabel = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("ID"),
                AutomationId = "ExpenseDetailPageLabelDivision",
                Text = ExpenseDetailData != null && ExpenseDetailData.ExpenseReport != null && ExpenseDetailData.ExpenseReport.ExpRptID > 0
                    ? Convert.ToString(ExpenseDetailData.ExpenseReport.ExpRptID) : string.Empty
            };

            Grid.SetRow(expenseIdLabel, rCount);
            ExpenseDetailsGrid.Children.Add(expenseIdLabel);
            rCount++;


            //Description 
            if (isEditable && ExpenseDetailData.ExpenseControlProperties != null &&
                (ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility ||
                (isEditable && ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)))
            {
                // Because && binds tighter than ||, the inner test passes when Edit is visible,
                // Save is visible, or Submit is visible. Together with the outer isEditable and
                // non-null control properties, the editable entry shows when any of the three
                // buttons is visible. Otherwise a read-only label shows the same Description. The
                // leading asterisk marks the field as required.
                var expenseDesc = new SmartContentPageEntry
                {
                    Caption = " *" + CultureUtility.GetResxNameByValue("Description"),
                    AutomationId = "ExpenseDetailPageDescriptionLabel"
                };
                expenseDesc.SetBinding(SmartContentPageEntry.TextProperty, "Description", BindingMode.TwoWay);
                Grid.SetRow(expenseDesc, rCount);
                ExpenseDetailsGrid.Children.Add(expenseDesc);
            }
            else
            {
                var expenseDesc = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Description"),
                    AutomationId = "ExpenseDetailPageDescriptionLabel",
                    Text = Description
                };
                Grid.SetRow(expenseDesc, rCount);
                ExpenseDetailsGrid.Children.Add(expenseDesc);
            }
            rCount++;

            // The approval manager row is reserved even when hidden, so the rows below keep fixed
            // positions.
            if (DataForSaveOrSubmit != null && DataForSaveOrSubmit.ApprovalManager != null && DataForSaveOrSubmit.ApprovalManager.IsVisible)
            {
                if (DataForSaveOrSubmit.ExpenseApprovalRequired ?? false)
                {
                    // Same editability test as the Description row. The editable drop-down opens
                    // the manager picker through ApproverManagerCommand and shows ApproverManager.
                    // The read-only label shows the stored ApprovalManagerName instead.
                    if (isEditable && ExpenseDetailData.ExpenseControlProperties != null &&
                    (ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility ||
                    (isEditable && ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)))
                    {
                        var expenseApprovalManagerEntry = new TelnotraDropDownEntry
                        {
                            Caption = CultureUtility.GetResxNameByValue("Approval_Manager"),
                            TappedCommand = ApproverManagerCommand,
                            AutomationId = "ExpenseDetailPageApprovalManagerEntry",
                            IsEditable = true,
                            IsClearedEnable = false
                        };
                        expenseApprovalManagerEntry.SetBinding(TelnotraDropDownEntry.TextProperty, "ApproverManager", BindingMode.TwoWay);

                        Grid.SetRow(expenseApprovalManagerEntry, rCount);
                        ExpenseDetailsGrid.Children.Add(expenseApprovalManagerEntry);
                    }
                    else
                    {
                        var expenseApprovalManagerEntry = new SmartContentPageLabel
                        {
                            Caption = CultureUtility.GetResxNameByValue("Approval_Manager"),
                            AutomationId = "ExpenseDetailPageApprovalManagerLabel",
                            Text = ExpenseDetailData.ApprovalManagerName
                        };
                        Grid.SetRow(expenseApprovalManagerEntry, rCount);
                        ExpenseDetailsGrid.Children.Add(expenseApprovalManagerEntry);
                    }
                }
            }
            rCount++;
            var resourceEntry = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Resource"),
                AutomationId = "ExpenseDetailPageResourceLabel",
                Text = ExpenseDetailData.ExpenseReport.ResourceName
            };
            Grid.SetRow(resourceEntry, rCount);
            ExpenseDetailsGrid.Children.Add(resourceEntry);
            rCount++;

            //Project Version
            var projectVersionEntry = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Project_Version"),
                AutomationId = "ExpenseDetailPageProjectVersionLabel",
                Text = ExpenseDetailData.ProjectVersion
            };
            Grid.SetRow(projectVersionEntry, rCount);
            ExpenseDetailsGrid.Children.Add(projectVersionEntry);
            rCount++;
            var projectEntry = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Project"),
                AutomationId = "ExpenseDetailPageProjectNameLabel",
                Text = ExpenseDetailData != null && ExpenseDetailData.ExpenseReport != null ? ExpenseDetailData.ExpenseReport.ProjName : string.Empty
            };
            Grid.SetRow(projectEntry, rCount);
            ExpenseDetailsGrid.Children.Add(projectEntry);
            rCount++;
            if (isApprovable)
            {

                var expenseBusinessUnitEntry = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Business_Unit"),
                    AutomationId = "ExpenseDetailPageBusinessUnitLabel",
                    Text = ExpenseDetailData.BusinessUnit
                };
                Grid.SetRow(expenseBusinessUnitEntry, rCount);
                ExpenseDetailsGrid.Children.Add(expenseBusinessUnitEntry);

                rCount++;
            }
            var expenseDateEntry = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Expense_Date"),
                AutomationId = "ExpenseDetailPageBusinessUnitLabel",
                Text = ExpenseDetailData.ExpenseReport.SubmitDate
            };
            Grid.SetRow(expenseDateEntry, rCount);
            ExpenseDetailsGrid.Children.Add(expenseDateEntry);

            rCount++;
            var willPayAmountEntry = new SmartContentPageLabel
            {
                Caption = CultureUtility.GetResxNameByValue("Will_Pay_Amount"),
                AutomationId = "ExpenseDetailPageBusinessUnitLabel",
                Text = ExpenseDetailData.TotalWillPayAmtPayCurrency
            };
            Grid.SetRow(willPayAmountEntry, rCount);
            ExpenseDetailsGrid.Children.Add(willPayAmountEntry);
            rCount++;
            // User type 10 sees "Customer" and every other type sees "Division".
            var customerEntry = new SmartContentPageLabel
            {
                Caption = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Supplier ? CultureUtility.GetResxNameByValue("Customer") : CultureUtility.GetResxNameByValue("Division"),
                AutomationId = "ExpenseDetailPageDivisionLabel",
                Text = DataForSaveOrSubmit.ClientName
            };
            Grid.SetRow(customerEntry, rCount);
            ExpenseDetailsGrid.Children.Add(customerEntry);
            ExpenseDetailsStackLayout.Children.Add(ExpenseDetailsGrid);
            ExpenseDetailsContent.Content = ExpenseDetailsStackLayout;
            LoadFooterButtons();
        }
        /// <summary>
        /// Chooses the footer buttons. Example: a saved, editable report with Edit, Save and Submit
        /// visible, no resubmit and the permission granted gets Cancel, Save and Submit in columns
        /// weighted 0.25, 0.25 and 0.5. Without Submit it gets Cancel and Save at 0.3 and 0.7.
        /// </summary>
        private void LoadFooterButtons()
        {
            var saveButton = false;
            var submitButton = false;
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The footer is visible by default. Only the branch with no buttons hides it.
            IsFooterButtonsVisible = true;

            //Save & Submit
            FooterButtonsContent.ColumnSpacing = 16;

            // For a saved report, Save and Submit depend on Edit visibility as well. For a new
            // one, only the per-button flags count.
            if (selectedExpense.ExpRptID > 0)
            {
                if (isEditable && ExpenseDetailData.ExpenseControlProperties != null && ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility)
                {
                    saveButton = isEditable && ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility;
                    submitButton = ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility;
                }
            }
            else
            {
                saveButton = isEditable && ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility;
                submitButton = ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility;
            }

            bool reSubmitButton = false;

            // Resubmit is offered only to resources and suppliers, for their own report while it
            // is waiting for approval and the server allows edits.
            if (ExpenseDetailData.ExpenseReport.ExpRptID > 0)
            {
                // Example: a resource or supplier viewing a report that waits for manager
                // approval, not opened as an approval item, with Edit visible, gets Resubmit. That
                // status is neither Saved nor Declined, so isEditable is false, and Save and
                // Submit are already off for that report.
                if (ExpenseDetailData.ExpenseReportStatusID == (int)ExpenseStatusType.Waiting_for_Manager_Approval && !isApprovable && ExpenseDetailData.ExpenseControlProperties != null && ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility)
                {
                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Resource || App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Supplier)
                    {
                        reSubmitButton = true;
                    }
                }
            }

            // Approval mode always shows Cancel, Decline and Approve, with no permission gating
            // here.
            if (!isApprovable)
            {
                // The branches are tried in order: both Save and Submit, then Save only, then
                // Submit only, then Resubmit. The footer hides when none apply.
                if (!reSubmitButton && saveButton && submitButton && isEditExpensesPermissionMatrix)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.50, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSaveButton(1);
                    SetSubmitButton(2);
                }
                else if (!reSubmitButton && saveButton && isEditExpensesPermissionMatrix)
                {
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSaveButton(1);
                }
                else if (!reSubmitButton && submitButton && isEditExpensesPermissionMatrix)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSubmitButton(1);
                }
                else if (reSubmitButton && isEditExpensesPermissionMatrix)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetResubmitButton(1);
                }
                else
                {
                    IsFooterButtonsVisible = false;
                }
            }
            else
            {
                FooterButtonsContent.Padding = new Thickness(0, 0, 0, 0);
                SetCancelButton(0);
                SetDeclineButton(1);
                SetApproveButton(2);
            }
        }

        /// <summary>
        /// Approve goes straight to the approval service through ApproveCommand.
        /// </summary>
        private void SetApproveButton(int col)
        {
            var approveButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = ApproveCommand,
                AutomationId = "ExpenseDetailApproveButton"

            };
            Grid.SetColumn(approveButton, col);
            FooterButtonsContent.Children.Add(approveButton);
        }

        /// <summary>
        /// Decline opens the reason popup instead of calling the service at once.
        /// </summary>
        private void SetDeclineButton(int col)
        {
            var declineButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                Command = DeclineCommand,
                AutomationId = "ExpenseDetailDeclineButton"

            };
            Grid.SetColumn(declineButton, col);
            FooterButtonsContent.Children.Add(declineButton);
        }

        /// <summary>
        /// Resubmit takes the waiting report back for editing through ReSubmitCommand.
        /// </summary>
        private void SetResubmitButton(int col)
        {
            var reSubmitButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_EditSubmit"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = ReSubmitCommand,
                AutomationId = "ExpenseDetailReSubmitButton"

            };
            Grid.SetColumn(reSubmitButton, col);
            FooterButtonsContent.Children.Add(reSubmitButton);
        }
        /// <summary>
        /// Cancel only navigates back. Nothing typed on the page is saved.
        /// </summary>
        private void SetCancelButton(int col)
        {
            var cancelButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = new Command(() => AppNavigationService.GoBack()),
                AutomationId = "ExpenseDetailCancelButton",
                Text = CultureUtility.GetResxNameByValue("Cancel"),
            };
            Grid.SetColumn(cancelButton, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }
        private void SetSaveButton(int col)
        {
            var saveButton = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Command = SaveExpenseCommand,
                AutomationId = "ExpenseDetailSaveButton"
            };
            Grid.SetColumn(saveButton, col);
            FooterButtonsContent.Children.Add(saveButton);
        }

        /// <summary>
        /// Submit goes through the disclaimer confirmation before anything is sent.
        /// </summary>
        private void SetSubmitButton(int col)
        {
            var submitButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Submit"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = SubmitExpenseCommand,
                AutomationId = "ExpenseDetailEditButton"

            };
            Grid.SetColumn(submitButton, col);
            FooterButtonsContent.Children.Add(submitButton);
        }

        /// <summary>
        /// Fetches the values needed to save or submit. The request carries the report's project
        /// and vendor, plus the report ID for a saved report. The response supplies the control
        /// properties and options that the later builders read.
        /// </summary>
        private void GetDataForSaveAndSubmitExpense(Action callback)
        {
            try
            {
                ValuesRequiredToCreateExpensesRequest request = new ValuesRequiredToCreateExpensesRequest
                {
                    ProjectID = ExpenseDetailData.ExpenseReport.ProjID,
                    VendorID = ExpenseDetailData.ExpenseReport != null ? ExpenseDetailData.ExpenseReport.VendorID : App.UserSession.CurrentUserInfo.VendorID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                if (ExpenseDetailData.ExpenseReport != null && ExpenseDetailData.ExpenseReport.ExpRptID > 0)
                {
                    request.ExpenseID = ExpenseDetailData.ExpenseReport.ExpRptID;
                }
                ServiceCaller.CallHostService<ValuesRequiredToCreateExpensesRequest, ValuesRequiredToCreateExpensesResponse>
                    (request, "GetValuesRequiredToCreateExpensesRequest",
                    response =>
                    {
                        if (response.ResultSuccess)
                        {
                            DataForSaveOrSubmit = response;
                            // The control properties (Edit, Save, Submit and delete-attachment
                            // visibility) come from this response. Everything that reads
                            // ExpenseControlProperties must run after this callback.
                            ExpenseDetailData.ExpenseControlProperties = DataForSaveOrSubmit.ExpenseControlProperties;
                        }
                        else
                            DialogService.ShowMessage(response);
                        // The callback runs even when the call fails, so the screen still builds.
                        // DataForSaveOrSubmit then keeps its previous value, which may be null.
                        callback();
                    });
            }
            catch (Exception ex)
            {
                // Only a failure while building or sending the request lands here. It clears
                // IsBusy, but the callback does not run, so the load chain stops at this point.
                IsBusy = false;
                LoggerService.LogException(ex,true);
            }
        }

        /// <summary>
        /// Builds the More Info tab list. Example: a new editable report with Save visible and the
        /// track code option on gets Entries, Adjustment Track, Notes and Track Codes. Once saved,
        /// it also gets Attachments after Notes, and Track Codes then also needs Edit visible.
        /// Managed Projects and Additional Information are added last when they apply.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab> {
                        new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Entries"), TabID = (int)TabTypes.Entries},
                        new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Adjustment_Track"), TabID = (int)TabTypes.AdjustmentTrack}
                    };
            MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Notes"), TabID = (int)TabTypes.Notes });
            // Attachments need a saved report ID, so new reports don't get that tab.
            if (ExpenseDetailData != null && ExpenseDetailData.ExpenseReport.ExpRptID > 0)
            {
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Attachments"), TabID = (int)TabTypes.Attachments });
            }
            if (editExpense) {
                if (isEditable)
                {
                    if (ExpenseDetailData.ExpenseControlProperties.EditButtonVisibility)
                    {
                        // Track Codes appear only for editable reports where Save or Submit is
                        // visible and the server enables the option. Saved reports also need Edit
                        // visibility.
                        if (DataForSaveOrSubmit.ShouldDisplayTrackcodeOption && (ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)) {
                            MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Track_Codes"), TabID = (int)TabTypes.TrackCodes });
                        }
                    }
                }
            }
            else {
                if (isEditable)
                {
                    if (ExpenseDetailData.ExpenseControlProperties.SaveButtonVisibility || ExpenseDetailData.ExpenseControlProperties.SubmitButtonVisibility)
                    {
                        if (DataForSaveOrSubmit.ShouldDisplayTrackcodeOption)
                        {
                            MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Track_Codes"), TabID = (int)TabTypes.TrackCodes });
                        }
                    }
                }
            }

            // Managed Projects needs both the report's managed project flag and the session's
            // custom permission.
            if (ManagedProject != null && ManagedProject.ShowManagedProject && App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && 
                App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ManagedProjectAllowed)
            {
                MoreInfoOptions.Add(new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"), TabID = (int)TabTypes.ManagedProjects });
            }

            // Listed only when the report has custom fields. After ExpenseLoad, that includes
            // fields taken from the create-values response.
            if (ExpenseDetailData.ExpenseCustomFields != null && ExpenseDetailData.ExpenseCustomFields.Any())
            {
                MoreInfoOptions.Add(new MoreInfoTab() { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Additional_Information"), TabID = (int)TabTypes.AdditionalInformation });
            }

            // When a secondary tab is already active, as on a reload, its caption is kept.
            // Otherwise the first tab, Entries, becomes the default.
            if (currentTab != null)
            {
                secondaryTab = currentTab;
                SecondaryCaption = secondaryTab.TabCaption;
            }
            else
            {
                secondaryTab = MoreInfoOptions.FirstOrDefault();
                SecondaryCaption = MoreInfoOptions.Count > 0 ? MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
            }

            IsBusy = false;
        }

        private void ApproveOrDeclineExpense(int actionTypeID)
        {
            try
            {
                // The approval list always holds exactly this one report. Approve calls the
                // service directly. Decline first opens the reason popup, and the service call
                // happens from DeclineProcessPopupCommand.
                SelectedExpensesForApprovals.Clear();

                // The step is built from selectedExpense, so it uses the approval step ID the page
                // was opened with.
                ExpenseApprovalStep selectedItem = new ExpenseApprovalStep
                {
                    ExpRptID = selectedExpense.ExpRptID,
                    ApprovalStepID = selectedExpense.ApprovalStepID,
                    ExpenseName = selectedExpense.ExpRptDesc,
                    ActionID = actionTypeID
                };
                if (actionTypeID == (int)ExpenseActions.Approve)
                {
                    selectedItem.SelectedActionType = ApprovalActionType.Approve;
                    SelectedExpensesForApprovals.Add(selectedItem);
                    CallApproveDeclineServices(SelectedExpensesForApprovals.ToList(), (int)ExpenseActions.Approve,
                       (result, message) =>
                       {
                           CallApprovePopup(result, message, CultureUtility.GetResxNameByValue("Btn_Approve"), hasApprovals: true);
                       });
                }
                else
                {
                    selectedItem.SelectedActionType = ApprovalActionType.Decline;
                    SelectedExpensesForApprovals.Add(selectedItem);
                    CallDeclineProcess();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }

        /// <summary>
        /// The Select sets actionTypeID on every step it sends, whatever ActionID the step held
        /// before. IsBusy is set for the request and cleared in the finally block after the
        /// callback has run.
        /// </summary>
        private void CallApproveDeclineServices(List<ExpenseApprovalStep> approveDeclineList, int actionTypeID, Action<string, List<ResultMessage>> callback)
        {
            IsBusy = true;
            ApproveDeclineExpenseRequest request = new ApproveDeclineExpenseRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ExpenseApprovalSteps = approveDeclineList.Select(x => { x.ActionID = actionTypeID; return x; }).ToList()
            };
            ServiceCaller.CallHostService<ApproveDeclineExpenseRequest, ApproveDeclineExpenseResponse>(
                request, "ApproveDeclineExpenseRequest", r =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            // Success passes the server's success IDs and an empty message list.
                            // Failure passes an empty ID string, which CallApprovePopup treats as
                            // failure.
                            callback.Invoke(r.SuccessIDs, new List<ResultMessage>());
                        }
                        else
                        {
                            callback.Invoke(string.Empty, r.ResultMessages);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex,true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }
        /// <summary>
        /// Shows the result popup for the last approve or decline. Neither call on this page passes
        /// hasDeclines, so the popup's reopen-decline command is not attached here.
        /// </summary>
        private void CallApprovePopup(string resultSuccessIDs, List<ResultMessage> messages, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            // The items shown in the popup are filtered by the action that was just performed.
            // Approve shows approved items and decline shows declined items.
            var selectedItems = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ((!hasApprovals) ? ApprovalActionType.Decline : ApprovalActionType.Approve)).ToList();
            Controls.TelnotraApprovalPopup telnotraApprovalPopup = new Controls.TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title,
            };
            if (hasDeclines)
            {
                telnotraApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            telnotraApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = telnotraApprovalPopup;
            List<MessageApprove> apiMessages = new List<MessageApprove>();
            // An empty success-ID string marks failure. Each server message becomes an error line,
            // and with no messages a single untitled error is shown.
            if (string.IsNullOrEmpty(resultSuccessIDs))
            {
                // For example, two server messages give two error lines, each titled with its
                // message text.
                if (messages.Count > 0)
                {
                    foreach (ResultMessage message in messages)
                    {
                        MessageApprove err = new MessageApprove();
                        err.Title = message.Message.ToString();
                        err.IsSuccess = false;
                        apiMessages.Add(err);
                    }
                }
                else
                {
                    MessageApprove err = new MessageApprove();
                    err.IsSuccess = false;
                    apiMessages.Add(err);
                }
                telnotraApprovalPopup.ErrorMessages = apiMessages;
            }
            else
            {
                // For a step named Travel with ID 42, the success line reads "Travel .. 42" and is
                // keyed by "42".
                MessageApprove success = new MessageApprove
                {
                    PkID = selectedItems.FirstOrDefault().ExpRptID.ToString(),
                    Title = selectedItems.FirstOrDefault().ExpenseName.ToString() + " .. " + selectedItems.FirstOrDefault().ExpRptID.ToString(),
                    IsSuccess = true
                };
                apiMessages.Add(success);
                telnotraApprovalPopup.SuccessMessages = apiMessages;
                // After a success, closing the popup returns to the approval list and reloads it.
                isBackToList = true;
            }
        }
        /// <summary>
        /// Builds a fresh reason list for the steps marked Decline and shows the decline popup.
        /// With no such step, nothing is shown and the earlier reasons stay.
        /// </summary>
        private void CallDeclineProcess()
        {
            try
            {
                List<ExpenseApprovalStep> selectedItems = SelectedExpensesForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                if (selectedItems.Any())
                {
                    // A new reason list is built for each decline, with one entry per selected
                    // report and a placeholder reason text.
                    DeclineReasons = new ObservableCollection<DeclineReason>();
                    // For example, a step for report 42 named Travel gives a reason titled "Travel
                    // .. 42" with PkID 42. DeclineProcessPopupCommand later matches that PkID back
                    // to the step.
                    foreach (var item in selectedItems)
                    {
                        DeclineReasons.Add(new DeclineReason
                        {
                            PkID = item.ExpRptID,
                            Title = item.ExpenseName.ToString() + " .. " + item.ExpRptID.ToString(),
                            ReasonText = CultureUtility.GetResxNameByValue("Select_Reason")
                        });
                    }
                    if (DeclineReasons.Any())
                    {
                        IsApprovePopupVisible = true;
                        Controls.TelnotraDeclinePopup telnotraDeclinePopup = new Controls.TelnotraDeclinePopup(false)
                        {
                            DeclineReasons = DeclineReasons,
                            DeclineProccessCommand = DeclineProcessPopupCommand,
                            CloseActionPopupCommand = CloseActionPopupCommand
                        };
                        ApprovePopOverConentview.Content = telnotraDeclinePopup;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
        }

        private void GetApproverManager(Action callback)
        {
            // A call made while busy returns without running the callback. During the initial load
            // the busy flag must therefore be clear, or ExpenseLoad never runs.
            if (IsBusy) return;
            IsBusy = true;
            ApprovalManagersRequest request = new ApprovalManagersRequest
            {
                ProjectID = ExpenseDetailData.ExpenseReport.ProjID,
                ObjectID = (int)Module.Expenses,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ApprovalManagersRequest, ApprovalManagerResponse>(request, "GetApprovalManagersRequest", (ApprovalManagerResponse approveManagerResponse) =>
            {
                try
                {
                    if (approveManagerResponse.ResultSuccess)
                    {
                        // An empty or missing manager list keeps any earlier list, so the
                        // selection is built from the last known managers.
                        if (approveManagerResponse.Managers != null && approveManagerResponse.Managers.Any())
                        {
                            ApproverManagerList = approveManagerResponse.Managers.ToObservableCollection();
                        }
                        // SelectionList is rebuilt from the current list on every success, with
                        // each manager ID as text. For example, manager ID 7 becomes Value "7",
                        // which SelectedItemCommand converts back.
                        SelectionList = ApproverManagerList.Select(x =>
                        {
                            return new DropDownItem
                            {
                                Name = x.ManagerName,
                                Value = Convert.ToString(x.ManagerID)
                            };
                        }).ToObservableCollection();
                        // When no manager is chosen yet, the first manager is preselected and
                        // stored on the model, so a report needing approval has a manager once one
                        // exists.
                        if (ApproverManagerList.Count > 0 && string.IsNullOrWhiteSpace(ApproverManager))
                        {
                            ApproverManager = ApproverManagerList.FirstOrDefault().ManagerName;
                            SelectedItem = SelectionList.FirstOrDefault();
                            ExpenseDetailData.ApprovalManagerName = SelectionList.FirstOrDefault().Name;
                            ExpenseDetailData.ApprovalManagerId = Convert.ToInt32(SelectionList.FirstOrDefault().Value);
                        }
                    }
                    else
                    {
                        DialogService.ShowMessage(approveManagerResponse);
                    }
                    // The callback runs on failure too, so the caller can continue loading.
                    callback();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex,true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Opens the entry page for a new entry (null) or for the given one. It hands over the
        /// report data, the create-values data and this page's flags, so the entry page applies the
        /// same editability and permission rules.
        /// </summary>
        private void AddEditExpense(ExpenseItemInfo expenseItemInfo = null)
        {
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                ExpenseEntryParamter expenseEntryParamter = new ExpenseEntryParamter();
                // The current description is written to the report before navigating so the entry
                // page saves it along with the entry.
                ExpenseDetailData.ExpenseReport.ExpRptDesc = Description;
                expenseEntryParamter.ExpenseDetailData = ExpenseDetailData;
                expenseEntryParamter.DataForSaveOrSubmit = DataForSaveOrSubmit;
                expenseEntryParamter.SelectedExpenseReport = selectedExpense;
                expenseEntryParamter.ExpenseItemEntry = expenseItemInfo;
                expenseEntryParamter.IsApprovable = isApprovable;
                expenseEntryParamter.IsEditable = isEditable;
                expenseEntryParamter.IsEditExpensesPermissionMatrix = isEditExpensesPermissionMatrix;
                AppNavigationService.NavigateTo(new ExpenseEntryPageViewModel(expenseEntryParamter));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex,true);
            }
            finally
            {
                // Busy clears as soon as navigation starts. It guards only against double taps
                // while the page is being pushed.
                IsBusy = false;
            }
        }

        /// <summary>
        /// DataForSaveOrSubmit supplies the disclaimer text shown above the accept and cancel
        /// choices.
        /// </summary>
        private void SubmitExpenseConfirmation()
        {
            // Submitting requires the user to accept the disclaimer text first. Cancelling does
            // nothing.
            DialogService.ConfirmDailog(DataForSaveOrSubmit.DisclaimerText,
                CultureUtility.GetResxNameByValue("I_Accept_the_Following_Terms"),
                CultureUtility.GetResxNameByValue("Confirm"),
                CultureUtility.GetResxNameByValue("Btn_CANCEL"),
                (re) =>
                {
                    if (re)
                    {
                        try
                        {
                            SaveSubmitExpense((int)ExpenseActions.Submit);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex,true);
                        }
                    }
                });
        }

        /// <summary>
        /// Example: a first save of a new report that returns ExpenseReportID 1234 sets
        /// selectedExpense.ExpRptID to 1234 and reloads it as an existing report through
        /// GetExpenseDetails. A failure shows the server message and leaves the page as loaded.
        /// </summary>
        private void SaveSubmitExpense(int action)
        {
            if (IsBusy) return;
            IsBusy = true;
            SaveOrSubmitExpenseRequest(ExpenseDetailData, DataForSaveOrSubmit, Description, action,
                (r) =>
                {
                    try
                    {
                        if (r.ResultSuccess)
                        {
                            if (action == (int)ExpenseActions.Save)
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Expense_report_saved"), string.Empty);
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Expense_report_submitted"), string.Empty);
                            }
                            // A first save assigns the server ID. Reinitialising then reloads the
                            // report as existing, rebuilding tabs, footer and editability.
                            selectedExpense.ExpRptID = r.ExpenseReportID;
                            SetExpenseInitialDetails(selectedExpense);
                        }
                        else
                            DialogService.ShowMessage(r);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex,true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Sends a RejectWaitingForApprovalExpenseForEditRequest for this report. On success the
        /// server message is shown and the page reloads. On failure only the message is shown.
        /// </summary>
        protected void EditResubmitExpense()
        {
            if (IsBusy) return;
            IsBusy = true;

            // UserID is the session's ContactID, or its ResourceID when ContactID is 0.
            RejectWaitingForApprovalExpenseForEditRequest request = new RejectWaitingForApprovalExpenseForEditRequest
            {
                ExpRptID = ExpenseDetailData.ExpenseReport.ExpRptID,
                UserID = App.UserSession.CurrentUserInfo.ContactID == 0 ? App.UserSession.CurrentUserInfo.ResourceID : App.UserSession.CurrentUserInfo.ContactID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<RejectWaitingForApprovalExpenseForEditRequest, RejectWaitingForApprovalExpenseForEditResponse>
                (request, "RejectWaitingForApprovalExpenseForEditRequest",
                response =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            DialogService.ShowMessage(response);
                            // After the report is pulled back for editing, the page reloads so
                            // status and buttons reflect the editable state.
                            SetExpenseInitialDetails(selectedExpense);
                        }
                        else
                            DialogService.ShowMessage(response);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex,true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }
        #endregion Constructor
    }
}
