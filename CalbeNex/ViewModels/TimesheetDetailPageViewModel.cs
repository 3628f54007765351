/*
 * Drives the timesheet detail screen. It loads one timesheet from the host service and works out,
 * from its status, the user type and server control flags, what may be edited, saved, submitted,
 * approved or declined. It then builds the summary, pay-code totals, entry cards and footer
 * buttons as Xamarin.Forms views in code. SetTimesheetDetailsInitialData is the reset point: for a
 * saved timesheet it calls GetTimeshetDetails, whose main-thread callback runs
 * SetTimesheetDetailsData and LoadMoreInfoData. That in turn chains approver managers, pay codes,
 * copy availability for new timesheets and the sick-time balance before LoadTimesheetDetailsGrid
 * lays out the page. Fields such as selectedTimesheet, TimesheetDetailData, isEditable,
 * isSaveTimesheet, isSubmitTimesheet and reSubmitTimesheet carry decisions between stages.
 * Approvals and declines queue the timesheet in SelectedTimesheetsForApprovals, send it through
 * CallApproveDeclineServices and report the outcome in a popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Covers three uses of one timesheet: read-only viewing, editing a new or returned timesheet,
    /// and approving or declining it when opened with approveTimesheet set. Views are created in
    /// code and exposed through bound properties. Most work runs as nested host-service callbacks
    /// that set and clear IsBusy, and most commands are disabled while IsBusy is true.
    /// </summary>
    public class TimesheetDetailPageViewModel : BaseTimesheetViewModel
    {
        #region Fields
        /// <summary>
        /// Status IDs compared with TimesheetDetailData.StatusID. WaitingForSubmission and
        /// WaitingForEdit make a saved timesheet editable in SetTimeshetConfigurationsParameters.
        /// Rejected lets LoadFooterButton offer the resubmit button in place of Edit or Submit.
        /// </summary>
        private const int WaitingForSubmission = 1;
        private const int WaitingForEdit = 64;
        private const int Rejected = 2;
        /// <summary>
        /// To check need to go back in case of approve decline false
        /// </summary>
        private bool isBackToList = false;
        /// <summary>
        /// Public count with no logic of its own in this class.
        /// </summary>
        public int RecordCount { get; set; }
        /// <summary>
        /// Last More Info tab the user opened through NavigateToMoreInfoPageCommand.
        /// SecondaryTabCommand reopens it, and LoadMoreInfoData keeps it as the secondary tab when
        /// the tab list is rebuilt.
        /// </summary>
        private MoreInfoTab currentTab;
        /// <summary>
        /// Fallback tab for SecondaryTabCommand while currentTab is still null. LoadMoreInfoData
        /// sets it to currentTab when one exists, or else to the first option in MoreInfoOptions.
        /// </summary>
        private MoreInfoTab secondaryTab;
        /// <summary>
        /// Set in LoadTimesheetEntryGrid. isDateTab depends on the timesheet type and
        /// isTrackCodeTab on whether any entry has a track code name. Together they decide which
        /// sort options appear, how many columns the sort bar has, and which sort is applied first.
        /// </summary>
        private bool isDateTab;
        private bool isTrackCodeTab;
        /// <summary>
        /// Sort option last applied by TimesheetEntryTab. GetTemplateGrid reads it each time an
        /// entry card is built to decide label order and which field is highlighted, so it must be
        /// set before the entry stack is rebound.
        /// </summary>
        private int selectedTab;
        /// <summary>
        /// Host for the approval-result and decline popups. CallApprovePopup and CallDeclineProcess
        /// swap its Content, and CloseActionPopupCommand replaces the content with an empty
        /// ContentView so the popup disappears.
        /// </summary>
        ContentView _approvePopOverConentview = new ContentView();
        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set
            {
                SetProperty(ref _approvePopOverConentview, value);
            }
        }

        private NotesListContentPageViewModel _notesViewModel;
        private AttachmentsPageViewModel _attachmentsVM;
        private AdjustmentTrackPageViewModel _adjustmentTrackViewModel;
        /// <summary>
        /// Evaluated once when the view model is created, from the logged-in user type. Client and
        /// vendor users get two extra summary rows and a Division label showing the client name.
        /// </summary>
        bool showClientName = UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client
                                   || UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor;
        /// <summary>
        /// Starts true. Only manager users have it replaced in SetTimesheetDetailsInitialData, by
        /// the timesheet-edit entry of their custom permission matrix. Every editing footer layout
        /// in LoadFooterButton requires it.
        /// </summary>
        bool isEditTimesheetPermssion = true;
        /// <summary>
        /// Both start true and are replaced by permission checks only when a saved timesheet is
        /// loaded. LoadTimesheetDetailsGrid needs both true before a saved timesheet offers save or
        /// submit. The name flag also decides whether approval items carry the resource name.
        /// </summary>
        bool limitedViewTimesheetHideResourceName = true;
        bool limitedViewTimesheetHideResourceRate = true;
        /// <summary>
        /// Copied from the response's nullable approval flag in
        /// SetTimeshetConfigurationsParameters. When true, the summary grid reserves two rows and
        /// shows the approval manager, as an editable picker in edit mode.
        /// </summary>
        bool timeSheetApprovalRequired;
        /// <summary>
        /// Nullable flags that start false. SetTimeshetConfigurationsParameters fills both from
        /// agreement permissions when given, or else from manager or user settings.
        /// canAddAndSave.Value gates adding notes and attachments.
        /// </summary>
        bool? canAddAndSave = false;
        bool? canSubmit = false;
        /// <summary>
        /// Backs IsSummaryDetailVisible. It is true while the summary tab is shown and false while
        /// a secondary More Info panel is open.
        /// </summary>
        bool _isSummaryDetailVisible;
        /// <summary>
        /// Evaluated once at construction. Managers take their submit ability from the
        /// per-timesheet ManagerSubmitTime flag instead of their own permission.
        /// </summary>
        bool isManager = UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager; //(int)UserTypes.VMSAdmin -IsManager
        /// <summary>
        /// Timesheet this page shows. Its TimesheetID is zero for a new timesheet and is
        /// overwritten with the server-assigned ID after a successful save, so later requests
        /// address the stored record.
        /// </summary>
        Timesheet selectedTimesheet;
        bool _isEditMode;
        TimesheetDetailsResponse _timesheetDetailData;
        bool enableCloneTimesheet;
        List<TimesheetPayCodeDetail> _timesheetPayCodesData;
        StackLayout _timesheetDetails;
        ContentView _timesheetDetailsContent;
        bool _isAttachmentVisible;
        bool _isManagedProjectVisible;
        StackLayout _payCodeTotalInfo;
        Grid _payCodesTotalInfoGrid;
        /// <summary>
        /// Last successful sick-time balance response. LoadTimesheetDetailsGrid reads its
        /// customized fields and display text for the balance row.
        /// </summary>
        SickTimeAccrualBalanceResponse SickTimeAccrualBalanceData;
        /// <summary>
        /// True when selectedTimesheet already has a server ID above zero. Adjustment track and
        /// attachments are refused while it is false.
        /// </summary>
        bool currentTimesheetId;
        /// <summary>
        /// Editability computed in SetTimeshetConfigurationsParameters. It gates entry taps, the
        /// Add Entry button, save and submit visibility, notes, attachments and track-code tabs.
        /// </summary>
        bool isEditable;
        /// <summary>
        /// Save and submit availability worked out in LoadTimesheetDetailsGrid. The entry grid, the
        /// entry-card styling and the footer layout all read them afterwards.
        /// </summary>
        bool isSaveTimesheet;
        bool isSubmitTimesheet;
        /// <summary>
        /// Set by LoadFooterButton for a rejected timesheet seen by resource or vendor users. It is
        /// cleared only after a successful resubmit request. While true it hides save and submit,
        /// and entry cards are shown without the tap arrow.
        /// </summary>
        bool reSubmitTimesheet;
        /// <summary>
        /// Same status rule as isEditable, without the rejected or terminated override. It decides
        /// whether custom fields open in the editor or the read-only list.
        /// </summary>
        bool isEditableAdditionalInfo;
        /// <summary>
        /// Set from the approveTimesheet argument. It adds business unit, resource code and project
        /// version rows to the summary and switches the footer to the approve and decline layout.
        /// </summary>
        bool isApproveTimesheet;
        string _approverManager;
        bool _isNotesVisible;
        ManagedProject _managedProject;
        bool _isAdjustmentTrackVisible;
        bool _isTrackCodesVisible;
        UDFListPageViewModel _customFieldsVM;
        bool _isAdditionalInfoVisible;
        Grid _timesheetDetailsGrid;
        Grid _footerButtonsContent;
        bool _isEntryDetailVisible;
        ObservableCollection<Manager> _approverManagersList;
        Grid _timesheetEntriesGrid;
        ContentView _timesheetEntriesStackLyaout;
        ObservableCollection<TimesheetEntry> _timeSheetEntryList;
        bool _isDateTabSelected;
        bool _isTrackCodeSelected;
        bool _isPayCodeCodeSelected;
        TimesheetEntry _selectedTimesheetEntry; // selected item in a collection
        private bool _isButtonEnabled; // to disable save/submit button
        /// <summary>
        /// Queue of timesheets for the approve or decline request. On this page
        /// ApproveOrDeclineTimesheet clears it and adds the one current timesheet before each
        /// action.
        /// </summary>
        ObservableCollection<ApproveDeclineTimeSheetDetail> _selectedTimesheetsForApprovals;
        Manager _selectedApproverManager;
        bool _showNODataLabel;
        string _resubmitMessage;
        Command<int> _timesheetEntryTabCommand;
        Command _timesheetEntrySelectedCommand;
        Command _approverManagerCommand;
        ICommand _selectApproverManagerCommand;
        Command _clearCommand;
        ICommand _declineTimesheetCommand;
        IAsyncCommand _approveTimesheetCommand;
        ICommand _openDeclinePopupCommand;
        ICommand _closeActionPopupCommand;
        ICommand _declineReasonTappedCommand;
        ICommand _selectedItemCommand;
        ICommand _declineProcessPopupCommand;
        Command _saveTimesheetCommand;
        Command _submitTimesheetCommand;
        Command _resubmitCommand;
        ICommand _editCommand;
        ICommand _addEditTimesheetCommand;
        ICommand _resubmitCancelCommand;
        ICommand _resubmitProceedCommand;
        ICommand _saveAdditionalInfoCommand;
        ICommand _goBackCommand;
        ICommand _copyPreviousTimesheetCommand;
        #endregion
        #region Properties
        #region Methods
        public NotesListContentPageViewModel NotesViewModel { get { return _notesViewModel; } set { SetProperty(ref _notesViewModel, value); } }
        public AttachmentsPageViewModel AttachmentsVM { get { return _attachmentsVM; } set { SetProperty(ref _attachmentsVM, value); } }
        public AdjustmentTrackPageViewModel AdjustmentTrackViewModel { get { return _adjustmentTrackViewModel; } set { SetProperty(ref _adjustmentTrackViewModel, value); } }
        public bool IsSummaryDetailVisible { get { return _isSummaryDetailVisible; } set { SetProperty(ref _isSummaryDetailVisible, value); } }

        /// <summary>
        /// Get/Set Edit mode
        /// </summary>
        public bool IsEditMode { get { return _isEditMode; } set { SetProperty(ref _isEditMode, value); } }
        public TimesheetDetailsResponse TimesheetDetailData
        {
            get { return _timesheetDetailData; }
            set
            {
                SetProperty(ref _timesheetDetailData, value);
            }
        }
        /// <summary>
        /// Never returns null: the getter creates an empty list on first use. The setter ignores
        /// null, so a response without pay-code details keeps the previous list and
        /// LoadPayCodesTotalsDetails can still iterate.
        /// </summary>
        public List<TimesheetPayCodeDetail> TimesheetPayCodesData
        {
            get
            {
                return _timesheetPayCodesData ?? (_timesheetPayCodesData = new List<TimesheetPayCodeDetail>());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _timesheetPayCodesData, value);
                }
            }
        }
        public StackLayout TimesheetDetails
        {
            get
            {
                return _timesheetDetails;
            }
            set
            {
                SetProperty(ref _timesheetDetails, value);
            }
        }
        public ContentView TimesheetDetailsContent
        {
            get
            {
                return _timesheetDetailsContent;
            }
            set
            {
                SetProperty(ref _timesheetDetailsContent, value);
            }
        }

        public bool IsAttachmentVisible
        {
            get
            {
                return _isAttachmentVisible;
            }
            set
            {
                SetProperty(ref _isAttachmentVisible, value);
            }
        }

        public bool IsManagedProjectVisible
        {
            get
            {
                return _isManagedProjectVisible;
            }
            set
            {
                SetProperty(ref _isManagedProjectVisible, value);
            }
        }
        public StackLayout PayCodeTotalInfo
        {
            get
            {
                return _payCodeTotalInfo;
            }
            set
            {
                SetProperty(ref _payCodeTotalInfo, value);
            }
        }
        /// <summary>
        /// Setter ignores null, so the bound totals grid can only be replaced by another grid.
        /// </summary>
        public Grid PayCodesTotalInfoGrid
        {
            get
            {
                return _payCodesTotalInfoGrid;
            }
            set
            {
                if (value != null) SetProperty(ref _payCodesTotalInfoGrid, value);
            }
        }
        public Grid TimesheetDetailsGrid
        {
            get
            {
                return _timesheetDetailsGrid;
            }
            set
            {
                SetProperty(ref _timesheetDetailsGrid, value);
            }
        }
        /// <summary>
        /// Set from the sick-time balance response. When true, the summary grid reserves two rows
        /// and may show the balance label.
        /// </summary>
        public bool sickTimeAccrualTracking { get; set; }
        /// <summary>
        /// Setter ignores null and empty strings, so the previously shown approver name stays when
        /// either is assigned. SetTimeshetConfigurationsParameters copies the response's approval
        /// manager here.
        /// </summary>
        public string ApproverManager
        {
            get
            {
                return _approverManager;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _approverManager, value);
                }
            }
        }

        public bool IsNotesVisible
        {
            get
            {
                return _isNotesVisible;
            }
            set
            {
                SetProperty(ref _isNotesVisible, value);
            }
        }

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

        public bool IsAdjustmentTrackVisible
        {
            get
            {
                return _isAdjustmentTrackVisible;
            }
            set
            {
                SetProperty(ref _isAdjustmentTrackVisible, value);
            }
        }

        public bool IsTrackCodesVisible
        {
            get
            {
                return _isTrackCodesVisible;
            }
            set
            {
                SetProperty(ref _isTrackCodesVisible, value);
            }
        }

        /// <summary>
        /// Created on first access so SetTimeshetConfigurationsParameters can set its edit and list
        /// visibility before any custom fields are loaded.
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
        public bool IsAdditionalInfoVisible
        {
            get
            {
                return _isAdditionalInfoVisible;
            }
            set
            {
                SetProperty(ref _isAdditionalInfoVisible, value);
            }
        }
        /// <summary>
        /// Lazily created. LoadFooterButton replaces it with a new grid on every layout pass, and
        /// the Set*Button helpers add their buttons to whichever grid is current.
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

        /// <summary>
        /// Lazily created. GetApproverManager replaces it only when the server returns at least one
        /// manager, so an earlier list survives an empty reply.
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

        public Grid TimesheetEntriesGrid
        {
            get
            {
                return _timesheetEntriesGrid;
            }
            set
            {
                SetProperty(ref _timesheetEntriesGrid, value);
            }
        }

        public ContentView TimesheetEntriesStackLyaout
        {
            get
            {
                return _timesheetEntriesStackLyaout;
            }
            set
            {
                SetProperty(ref _timesheetEntriesStackLyaout, value);
            }
        }
        /// <summary>
        /// Sorted copy of TimesheetDetailData.TimeSheetEntryList. TimesheetEntryTab replaces it on
        /// every sort change, and LoadEntryGrid binds the entry stack to the new instance.
        /// </summary>
        public ObservableCollection<TimesheetEntry> TimeSheetEntryList
        {
            get
            {
                return _timeSheetEntryList ?? (_timeSheetEntryList = new ObservableCollection<TimesheetEntry>());
            }
            set
            {
                SetProperty(ref _timeSheetEntryList, value);
            }
        }

        /// <summary>
        /// Bound to the check circles built in LoadTimesheetEntryGrid. TimesheetEntryTab first
        /// resets all three sort flags and then sets the one for the chosen tab.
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
        public bool IsPayCodeCodeSelected
        {
            get
            {
                return _isPayCodeCodeSelected;
            }
            set
            {
                SetProperty(ref _isPayCodeCodeSelected, value);
            }
        }

        public TimesheetEntry SelectedTimesheetEntry
        {
            get
            {
                return _selectedTimesheetEntry;
            }
            set
            {
                SetProperty(ref _selectedTimesheetEntry, value);
            }
        }

        public bool IsButtonEnabled // disable save/submit button 
        {
            get
            {
                return _isButtonEnabled;
            }
            set
            {
                SetProperty(ref _isButtonEnabled, value);
            }
        }

        public ObservableCollection<ApproveDeclineTimeSheetDetail> SelectedTimesheetsForApprovals
        {
            get
            {
                return _selectedTimesheetsForApprovals ?? (_selectedTimesheetsForApprovals = new ObservableCollection<ApproveDeclineTimeSheetDetail>());
            }
            set
            {
                SetProperty(ref _selectedTimesheetsForApprovals, value);
            }
        }
        /// <summary>
        /// Get/Set selected approver manager
        /// </summary>
        public Manager SelectedApproverManager
        {
            // Getter for the approver picked on the manager selection page.
            get
            {
                return _selectedApproverManager;
            }
            set
            {
                // The field is written before the null check, so a null value is stored without
                // touching the name or ID.
                _selectedApproverManager = value;
                // A non-null manager updates the displayed name and sets ApprovalManagerId on
                // TimesheetDetailData, the object SaveOrSubmitTimesheetRequest later receives.
                // TimesheetDetailData must already be loaded when this runs.
                if (value != null)
                {
                    ApproverManager = value.ManagerName;
                    TimesheetDetailData.ApprovalManagerId = value.ManagerID;
                    SetProperty(ref _selectedApproverManager, value);
                }
            }
        }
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
        public string ResubmitMessage
        {
            get
            {
                return _resubmitMessage;
            }
            set
            {
                SetProperty(ref _resubmitMessage, value);
            }
        }
        #endregion
        #region ICommand
        public ICommand LoadProjectDetailCommand { get; }
        /// <summary>
        /// Assigned in SetTimesheetDetailsInitialData, so they stay null after the parameterless
        /// constructor until that method runs. Callers in this class use ?.Execute on
        /// PrimaryTabCommand for that reason.
        /// </summary>
        public ICommand PrimaryTabCommand { get; set; }
        public ICommand SecondaryTabCommand { get; set; }
        public ICommand MoreTabsOpenCommand { get; set; }
        public ICommand MoreTabsCloseCommand { get; set; }
        public Command<MoreInfoTab> NavigateToMoreInfoPageCommand { get; set; }
        /// <summary>
        /// To set tabs color and their respective grids
        /// </summary>
        public Command<int> TimesheetEntryTabCommand
        {
            get
            {
                // Created on first use. The tap recognizers in LoadTimesheetEntryGrid pass a
                // TimeSheetEntryTabType value as the int parameter. Exceptions from sorting or
                // rebinding are logged instead of thrown to the view.
                return _timesheetEntryTabCommand ?? (_timesheetEntryTabCommand = new Command<int>(tabSelected =>
                {
                    try
                    {
                        TimesheetEntryTab(tabSelected);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _timesheetEntryTabCommand = value;
            }
        }

        public Command TimesheetEntrySelectedCommand
        {
            get
            {
                // The property type is Command, but the instance is a Command<TimesheetEntry>. The
                // tap recognizer in GetTemplateGrid binds its parameter to the card's own entry.
                return _timesheetEntrySelectedCommand ?? (_timesheetEntrySelectedCommand = new Command<TimesheetEntry>((selectedTimesheetEntry) =>
                {
                    try
                    {
                        // Opening an entry needs all of the following: an editable timesheet,
                        // non-null control properties, either the edit-button flag or a new
                        // timesheet with ID 0, and an entry that is not a break item. Otherwise
                        // the tap only records the selection, or does nothing when the timesheet
                        // is not editable.
                        if (isEditable)
                        {
                            SelectedTimesheetEntry = selectedTimesheetEntry;
                            if (TimesheetDetailData.TimesheetControlProperties != null)
                                if (TimesheetDetailData.TimesheetControlProperties.EditButtonVisibility || selectedTimesheet.TimesheetID == 0)//add timesheet
                                    if (!SelectedTimesheetEntry.IsBreakItem)
                                    {
                                        // Copies the current ID onto the details object before
                                        // navigating, so the entry page receives details that
                                        // match selectedTimesheet.
                                        TimesheetDetailData.TimesheetID = selectedTimesheet.TimesheetID;
                                        AppNavigationService.NavigateTo(new TimesheetEntryPageViewModel(TimesheetDetailData, SelectedTimesheetEntry, selectedTimesheet));
                                    }
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _timesheetEntrySelectedCommand = value;
            }
        }
        public Command ApproverManagerCommand
        {
            get
            {
                return _approverManagerCommand ?? (_approverManagerCommand = new Command(() =>
                {
                    try
                    {
                        // Reloads the project's approval managers first, so the picker page opens
                        // with the current list. TitleName is set for that page before navigating
                        // with this view model.
                        GetApproverManager(() =>
                        {
                            TitleName = CultureUtility.GetResxNameByValue("Select_Approval_Manager");
                            AppNavigationService.NavigateTo(this, new ApproveManagersPageViewModel());
                        });
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set
            {
                _approverManagerCommand = value;
            }
        }
        public ICommand SelectApproverManagerCommand
        {
            get
            {
                // Only navigates back from the picker page. The choice itself reaches this view
                // model through SelectedApproverManager.
                return _selectApproverManagerCommand ?? (_selectApproverManagerCommand = new Command((obj) =>
                {
                    try
                    {
                        AppNavigationService.GoBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectApproverManagerCommand = value;
            }
        }
        public Command ClearCommand
        {
            get
            {
                return _clearCommand ?? (_clearCommand = new Command(() =>
                {
                    ApproverManager = string.Empty;
                }));
            }
            set
            {
                _clearCommand = value;
            }
        }
        public ICommand DeclineTimesheetCommand
        {
            get
            {
                // Starts the decline flow. ApproveOrDeclineTimesheet queues the timesheet as a
                // decline and loads reject reasons before any decline request is sent.
                return _declineTimesheetCommand ?? (_declineTimesheetCommand = new Command((obj) =>
                {
                    ApproveOrDeclineTimesheet((int)ApprovalActionType.Decline);
                }));
            }
            set
            {
                _declineTimesheetCommand = value;
            }
        }
        /// <summary>
        /// here we are doing the SickTime Tracking logic based on that we will evaluate the approval condition criteria
        /// </summary>
        public IAsyncCommand ApproveTimesheetCommand
        {
            get
            {
                // Wraps PerformApprovals in the community toolkit AsyncCommand. Because
                // allowsMultipleExecutions is false, a second tap is ignored while a run is in
                // progress. Exceptions go to the logger, and continuations are not forced back
                // onto the captured context.
                return _approveTimesheetCommand ?? (_approveTimesheetCommand = new AsyncCommand(
                                                        PerformApprovals,
                                                        onException: ex => LoggerService.LogException(ex),
                                                        continueOnCapturedContext: false,
                                                        allowsMultipleExecutions: false));
            }
            set
            {
                _approveTimesheetCommand = value;
            }
        }
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                // Handed to the approval popup only when that popup is built with hasDeclines. It
                // opens the decline-reason popup for queued decline items.
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((obj) =>
                {
                    try
                    {
                        CallDeclineProcess();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _openDeclinePopupCommand = value;
            }
        }
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        // Hiding the popup, emptying the queue and clearing the host content
                        // happen on every close. Only then is the optional return to the approval
                        // list done.
                        IsApprovePopupVisible = false;
                        SelectedTimesheetsForApprovals.Clear();
                        ApprovePopOverConentview.Content = new ContentView();
                        // isBackToList becomes true inside CallApprovePopup when the reply lists
                        // any successful or failed timesheet. Closing then pops this page and
                        // makes the approval list reload.
                        if (isBackToList)
                        {
                            AppNavigationService.GoBack();
                            // After going back, the page registered as ApproveTimesheetList is
                            // fetched and its view model is cast. Both reload flags are set before
                            // LoadApproveTimesheet runs, so that call refetches the list.
                            ApproveTimesheetPageViewModel approveTimesheetVM = AppNavigationService.GetCurrentPage("ApproveTimesheetList").BindingContext as ApproveTimesheetPageViewModel;
                            approveTimesheetVM.IsFromFilter = true;
                            approveTimesheetVM.IsReloadRequired = true;
                            approveTimesheetVM.LoadApproveTimesheet();
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }

                }, _ => !IsBusy));
            }
            set
            {
                _closeActionPopupCommand = value;
            }
        }
        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command((obj) =>
                {
                    try
                    {
                        // Fills the shared SelectionList from CancelReasons, which
                        // DeclineRejectReasonList builds, and opens the generic selection page
                        // bound to this view model. SelectedItemCommand handles the choice.
                        SelectionList = CancelReasons.ToObservableCollection();// Getting from server for each project
                        TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                        AppNavigationService.NavigateTo<TimesheetDetailPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // Writes the picked reason only to the first DeclineReason, because this
                        // page queues one timesheet. DropDownItem.Value is converted to the int
                        // reason ID. If SelectedItem is not a DropDownItem, the exception is
                        // logged and the page stays open.
                        DropDownItem dropDown = SelectedItem as DropDownItem;
                        DeclineReasons.FirstOrDefault().ReasonID = Convert.ToInt32(dropDown.Value);
                        DeclineReasons.FirstOrDefault().ReasonText = dropDown.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }
        public ICommand DeclineProcessPopupCommand
        {
            get
            {
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command((obj) =>
                {
                    // Works on the live queue rather than a copy, so the reason written below
                    // stays on the queued item.
                    var TimesheetsToDecline = SelectedTimesheetsForApprovals;
                    if (DeclineReasons.Count > 0)
                    {
                        // The chosen reason and note are copied onto the queued item only when the
                        // first reason's PkID matches the first queued timesheet ID. Otherwise the
                        // decline is sent with the item as it was queued.
                        if (DeclineReasons[0].PkID == TimesheetsToDecline[0].TimeSheetID)
                        {
                            TimesheetsToDecline[0].RejectionReasonID = DeclineReasons[0].ReasonID;
                            TimesheetsToDecline[0].Note = DeclineReasons[0].Note;
                        }
                    }
                    // The result popup uses the Decline caption, and ISApproveMessage false, so
                    // CallApprovePopup lists the decline-typed items.
                    CallApproveDeclineServices(TimesheetsToDecline.ToList(), (int)(ApprovalActionType.Decline), (result) =>
                    {
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                    });
                }, _ => !IsBusy));
            }
            set
            {
                _declineProcessPopupCommand = value;
            }
        }
        public Command SaveTimesheetCommand
        {
            get
            {
                return _saveTimesheetCommand ?? (_saveTimesheetCommand = new Command(() =>
                {
                    // IsButtonEnabled is false while a save or submit is in flight, so repeated
                    // taps do nothing.
                    if (IsButtonEnabled)
                    {
                        if (TimesheetDetailData.TimesheetCustomFields != null)
                        {
                            // Stops before any request when a required custom field holds an empty
                            // string, and shows the additional-info message. A field whose value
                            // is null does not match this test.
                            if (TimesheetDetailData.TimesheetCustomFields.Any(x => x.IsRequired == true && x.Value == ""))
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("AddlInfo_Req_timesheet"));
                                return;
                            }
                        }
                        // Action 1 is passed through as the save action. SaveSubmitTimesheet
                        // refreshes the page with the new ID only for this action.
                        SaveSubmitTimesheet(1);
                    }
                }));
            }
            set
            {
                _saveTimesheetCommand = value;
            }
        }
        public Command SubmitTimesheetCommand
        {
            get
            {
                return _submitTimesheetCommand ?? (_submitTimesheetCommand = new Command(() =>
                {
                    if (IsButtonEnabled)
                    {
                        if (TimesheetDetailData.TimesheetCustomFields != null)
                        {
                            // Same required-field test as the save command, so neither path can
                            // send a required field that is empty.
                            if (TimesheetDetailData.TimesheetCustomFields.Any(x => x.IsRequired == true && x.Value == ""))
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("AddlInfo_Req_timesheet"));
                                return;
                            }
                        }
                        // Action 2 is passed through as the submit action. SaveSubmitTimesheet
                        // takes no follow-up step for it beyond clearing IsBusy and re-enabling
                        // the buttons.
                        SaveSubmitTimesheet(2);
                    }
                }));
            }
            set
            {
                _submitTimesheetCommand = value;
            }
        }
        public Command ResubmitCommand
        {
            get
            {
                return _resubmitCommand ?? (_resubmitCommand = new Command(() =>
                {
                    try
                    {
                        // Only opens the confirmation popup with the edit-submitted warning.
                        // ResubmitProceedCommand or ResubmitCancelCommand closes it.
                        IsConfirmPopupVisible = true;
                        ResubmitMessage = CultureUtility.GetResxNameByValue("TS_EDITSUBMITTED_WARN");
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set
            {
                _resubmitCommand = value;
            }
        }
        public ICommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new Command((obj) =>
                {
                    // Returns to the summary tab first, then rebuilds the whole page in edit mode
                    // through EditTimesheet without any status change on the server.
                    PrimaryTabCommand?.Execute(null);
                    EditTimesheet();
                }));
            }
            set
            {
                _editCommand = value;
            }
        }
        public ICommand AddEditTimesheetCommand
        {
            get
            {
                return _addEditTimesheetCommand ?? (_addEditTimesheetCommand = new Command((obj) =>
                {
                    try
                    {
                        // Passes null as the entry, unlike TimesheetEntrySelectedCommand, which
                        // passes the tapped entry.
                        AppNavigationService.NavigateTo(new TimesheetEntryPageViewModel(TimesheetDetailData, null, selectedTimesheet));
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set
            {
                _addEditTimesheetCommand = value;
            }
        }
        public ICommand ResubmitCancelCommand
        {
            get
            {
                return _resubmitCancelCommand ?? (_resubmitCancelCommand = new Command(() =>
                {
                    IsConfirmPopupVisible = false;
                }));
            }
            set
            {
                _resubmitCancelCommand = value;
            }
        }
        public ICommand ResubmitProceedCommand
        {
            get
            {
                return _resubmitProceedCommand ?? (_resubmitProceedCommand = new Command(() =>
                {
                    try
                    {
                        // The confirmation popup is closed before the request, so a failure reply
                        // is shown without it.
                        IsConfirmPopupVisible = false;
                        IsBusy = true;
                        // Identifies the timesheet and the acting user by client and contact IDs.
                        // The host service is asked to reject the timesheet that is waiting for
                        // approval so it can be edited.
                        var request = new RejectWaitingForApprovalTimeSheetForEditRequest
                        {
                            ClientID = UserSession.CurrentUserInfo.ClientID,
                            ContactID = UserSession.CurrentUserInfo.ContactID,
                            TimeSheetID = selectedTimesheet.TimesheetID,
                            LoggedonUser = UserSession.LoggedonUser
                        };
                        ServiceCaller.CallHostService<RejectWaitingForApprovalTimeSheetForEditRequest, RejectWaitingForApprovalTimeSheetForEditResponse>(request, HostServices.REJECT_WAITINGFORAPPROVAL_TIMESHEETFOREDIT_REQUEST,
                            (response) =>
                            {
                                try
                                {
                                    IsBusy = false;
                                    if (response.ResultSuccess)
                                    {
                                        // The resubmit flag is cleared before the reload.
                                        // LoadFooterButton sets it only to true, so without this
                                        // step the page would keep the resubmit footer.
                                        reSubmitTimesheet = false;
                                        //Set the resubmit caption to edit, set the editable true
                                        SetTimesheetDetailsInitialData(selectedTimesheet, false, true);
                                    }
                                    else
                                    {
                                        DialogService.ShowMessage(response);
                                    }
                                }
                                catch (Exception e)
                                {
                                    LoggerService.LogException(e);
                                }
                            });
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set
            {
                _resubmitProceedCommand = value;
            }
        }
        public ICommand SaveAdditionalInfoCommand
        {
            get
            {
                return _saveAdditionalInfoCommand ?? (_saveAdditionalInfoCommand = new Command((obj) =>
                {
                    try
                    {
                        // Saves the timesheet with action 1 from the additional-information tab.
                        // The current ID is copied onto the details first, and isEditable is
                        // passed as the request's last argument.
                        IsBusy = true;
                        TimesheetDetailData.TimesheetID = selectedTimesheet.TimesheetID;
                        SaveOrSubmitTimesheetRequest(TimesheetDetailData, selectedTimesheet, 1, (r) =>
                        {
                            try
                            {
                                if (r.ResultSuccess)
                                {
                                    IsBusy = true;
                                    // Stores the server ID so a new timesheet becomes a saved one,
                                    // and clears IsCopyPrevious. The page is then reloaded in its
                                    // current edit mode.
                                    selectedTimesheet.TimesheetID = r.TimesheetID;
                                    selectedTimesheet.IsCopyPrevious = false;
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet") + " " + CultureUtility.GetResxNameByValue("Saved"));
                                    SetTimesheetDetailsInitialData(selectedTimesheet, false, IsEditMode);
                                    // Runs after the reload so the user lands back on the summary
                                    // instead of the custom-field editor.
                                    PrimaryTabCommand?.Execute(null);
                                }
                                else
                                {
                                    DialogService.ShowMessage(r);
                                }

                            }
                            catch (Exception e)
                            {
                                LoggerService.LogException(e);
                            }
                            finally
                            {
                                // Clears IsBusy for every reply, whether it reported success or
                                // failure.
                                IsBusy = false;
                            }
                        }, isEditable);
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                        // Covers exceptions thrown before the request is sent. On the normal path
                        // the callback's finally block clears IsBusy.
                        IsBusy = false;
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _saveAdditionalInfoCommand = value;
            }
        }

        public override ICommand GoBackCommand
        {
            get
            {
                return _goBackCommand ?? (_goBackCommand = new Command(() =>
                {
                    try
                    {
                        // While the additional-information tab is open, back returns to the
                        // summary tab; otherwise the base back behaviour runs.
                        if (IsAdditionalInfoVisible)
                        {
                            PrimaryTabCommand?.Execute(null);
                        }
                        else
                        {
                            base.GoBackCommand.Execute(null);
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                }));
            }
            set
            {
                _goBackCommand = value;
            }
        }

        public ICommand CopyPreviousTimesheetCommand
        {
            get
            {
                return _copyPreviousTimesheetCommand ?? (_copyPreviousTimesheetCommand = new Command(() =>
                {
                    try
                    {
                        // Fetches copy data and rebuilds the page around it. See
                        // GetTimesheetCopyDetails.
                        GetTimesheetCopyDetails();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _copyPreviousTimesheetCommand = value;
            }
        }

        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Sets only the header. No timesheet is loaded, and PrimaryTabCommand and the other tab
        /// commands stay null until SetTimesheetDetailsInitialData is called.
        /// </summary>
        public TimesheetDetailPageViewModel() => DetailPageHeader = CultureUtility.GetResxNameByValue("Create_Timesheet");

        /// <summary>
        /// approveTimesheet selects the approval layout, and isEditMode selects edit or read-only
        /// presentation. Both are passed straight to SetTimesheetDetailsInitialData. Exceptions are
        /// logged, so a failed setup still yields a view model.
        /// </summary>
        public TimesheetDetailPageViewModel(Timesheet timesheet, bool approveTimesheet = false, bool isEditMode = true)
        {
            try
            {
                SetTimesheetDetailsInitialData(timesheet, approveTimesheet, isEditMode);
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Requests full details for timesheetID, or for selectedTimesheet when the argument is
        /// zero, in the current edit mode.
        /// </summary>
        private void GetTimeshetDetails(int timesheetID = 0)
        {
            IsBusy = true;
            var timesheetDetailsRequest = new TimesheetDetailsRequest
            {
                TimesheetID = timesheetID == 0 ? selectedTimesheet.TimesheetID : timesheetID,
                LoggedonUser = UserSession.LoggedonUser,
                IsEditMode = IsEditMode
            };
            ServiceCaller.CallHostService<TimesheetDetailsRequest, TimesheetDetailsResponse>(timesheetDetailsRequest, HostServices.GET_TIMESHEET_DETAILS_REQUEST, (response) =>
            {
                try
                {
                    // The response rebuilds views, so it is applied on the main thread. The try
                    // block here guards only the queuing call; SetTimesheetDetailsData has its own
                    // handler.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetTimesheetDetailsData(response);
                        LoadMoreInfoData();
                    });
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    // Runs once the work is queued, so IsBusy can be false briefly before
                    // SetTimesheetDetailsData sets it again.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Applies a details response and starts the dependent loads. Configuration is computed
        /// from the response even when it reports failure, and the failure is then shown to the
        /// user.
        /// </summary>
        private void SetTimesheetDetailsData(TimesheetDetailsResponse response)
        {
            try
            {
                IsBusy = true;
                TimesheetDetailData = response;
                ManagedProject = TimesheetDetailData.ManagedProject;
                // A response with type ID 64 is treated as having track codes even when
                // HasTrackCode is false. This affects the Track Codes tab in LoadMoreInfoData.
                TimesheetDetailData.HasTrackCode = response.HasTrackCode || response.TimesheetTypeID == 64;
                SetTimeshetConfigurationsParameters();
                if (response.ResultSuccess)
                {
                    if (response.ResultMessages != null && response.ResultMessages.Any())
                    {
                        // On success only the first result message is shown.
                        DialogService.InfoDailog(response.ResultMessages.FirstOrDefault().Message);
                    }
                    // Managers are fetched first only when approval is required and the response
                    // names no approval manager. GetApproverManager then defaults the details to
                    // the first manager before the remaining loads run.
                    if (response.TimeSheetApprovalRequired.HasValue && response.TimeSheetApprovalRequired.Value && string.IsNullOrEmpty(response.ApprovalManager))
                    {
                        GetApproverManager(() =>
                        {
                            SupportiveCallsForTimesheetDetailsPage();
                        });
                    }
                    else
                    {
                        SupportiveCallsForTimesheetDetailsPage();
                    }
                }
                else
                {
                    // IsBusy is cleared here because no further callback will clear it on this
                    // path.
                    IsBusy = false;
                    DialogService.ShowMessage(TimesheetDetailData);
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Loads approval managers for the timesheet's project in the timesheet module. On success,
        /// TimesheetDetailData is defaulted to the first manager's name and ID.
        /// </summary>
        private void GetApproverManager(Action callback)
        {
            IsBusy = true;
            var approveManagerRequest = new ApprovalManagersRequest
            {
                ProjectID = TimesheetDetailData.ProjectID,
                ObjectID = (int)Module.Timesheets,
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<ApprovalManagersRequest, ApprovalManagerResponse>(approveManagerRequest, HostServices.GET_APPROVAL_MANAGERS_REQUEST, (approveManagerResponse) =>
            {
                try
                {
                    if (approveManagerResponse.ResultSuccess)
                    {
                        if (approveManagerResponse.Managers != null && approveManagerResponse.Managers.Any())
                        {
                            ApproverManagerList = approveManagerResponse.Managers.ToObservableCollection();
                        }
                        // Reads ApproverManagerList rather than the response, so when the reply
                        // has no managers an earlier list can still supply the default.
                        if (ApproverManagerList != null && ApproverManagerList.Any() && ApproverManagerList.FirstOrDefault() != null)
                        {
                            TimesheetDetailData.ApprovalManager = ApproverManagerList.FirstOrDefault().ManagerName;
                            TimesheetDetailData.ApprovalManagerId = ApproverManagerList.FirstOrDefault().ManagerID;
                        }
                    }
                    else
                    {
                        // A failed reply is shown, but the callback below still runs so the page
                        // finishes loading.
                        DialogService.ShowMessage(approveManagerResponse);
                    }
                    IsBusy = false;
                    // Runs after a successful or a failed reply. It is skipped only when an
                    // exception is thrown above, which also leaves IsBusy set.
                    callback();
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
            });
        }

        /// <summary>
        /// Derives edit and permission state from selectedTimesheet and TimesheetDetailData, so
        /// both must be set before this is called. agreementPermissions is given only by callers of
        /// CreateCopyTimesheet.
        /// </summary>
        private void SetTimeshetConfigurationsParameters(AgreementLevelPermissionsResponse agreementPermissions = null)
        {
            try
            {
                currentTimesheetId = selectedTimesheet.TimesheetID > 0;
                // Example: a new timesheet with ID 0 is editable regardless of status. A saved one
                // is editable with status 1 (WaitingForSubmission) or 64 (WaitingForEdit), and not
                // with status 2 (Rejected).
                isEditable = !currentTimesheetId || TimesheetDetailData.StatusID == (int)WaitingForSubmission || TimesheetDetailData.StatusID == (int)WaitingForEdit;
                // A rejected or terminated resource blocks editing even for statuses that would
                // allow it.
                if (TimesheetDetailData.ISResourceRejectedOrTerminated)
                {
                    isEditable = false;
                }
                // Custom fields use the same status rule as isEditable but ignore the rejected or
                // terminated flag.
                isEditableAdditionalInfo = !currentTimesheetId || TimesheetDetailData.StatusID == (int)WaitingForSubmission || TimesheetDetailData.StatusID == (int)WaitingForEdit;
                // Edit mode plus editable additional info shows the custom-field editor; every
                // other case shows the read-only list.
                if (isEditableAdditionalInfo && IsEditMode)
                {
                    CustomFieldsVM.IsUdfEditVisible = true;
                    CustomFieldsVM.IsUdfListVisible = false;
                }
                else
                {
                    CustomFieldsVM.IsUdfEditVisible = false;
                    CustomFieldsVM.IsUdfListVisible = true;
                }

                if (agreementPermissions != null)
                {
                    // Agreement permissions override user settings, and both flags take the same
                    // AllowToSubmitTimesheet value.
                    canAddAndSave = agreementPermissions.AllowToSubmitTimesheet;
                    canSubmit = agreementPermissions.AllowToSubmitTimesheet;
                }
                else
                {
                    // Managers follow the per-timesheet ManagerSubmitTime flag; other users follow
                    // their own AllowToSubmitTimesheet permission. Adding and submitting are not
                    // distinguished here.
                    canAddAndSave = isManager ? TimesheetDetailData.ManagerSubmitTime : UserSession.CurrentUserInfo.UserPermissions.AllowToSubmitTimesheet;
                    canSubmit = isManager ? TimesheetDetailData.ManagerSubmitTime : UserSession.CurrentUserInfo.UserPermissions.AllowToSubmitTimesheet;
                }

                ApproverManager = TimesheetDetailData.ApprovalManager;
                // .Value throws when the response leaves the flag null. The exception is logged
                // and timeSheetApprovalRequired keeps its previous value.
                timeSheetApprovalRequired = TimesheetDetailData.TimeSheetApprovalRequired.Value;
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Loads the sick-time balance for the timesheet's period end and project. callback runs
        /// after the reply whatever its outcome, and IsBusy is cleared afterwards.
        /// </summary>
        private void SickTimeAccrualBalance(Action callback)
        {
            // The client ID falls back to the user's own when the details carry none. Managers
            // query the timesheet's resource, other users their own resource. A missing
            // selectedTimesheet sends timesheet ID 0.
            var sickTimeAccrual = new SickTimeAccrualBalanceRequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                ClientID = TimesheetDetailData.ClientID > 0 ? TimesheetDetailData.ClientID : UserSession.CurrentUserInfo.ClientID,
                ResourceID = UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager ? TimesheetDetailData.ResourceID : UserSession.CurrentUserInfo.ResourceID,
                TimesheetID = selectedTimesheet != null ? selectedTimesheet.TimesheetID : 0,
                TimesheetEndDate = TimesheetDetailData.EndDt,
                ProjectID = TimesheetDetailData.ProjectID
            };

            ServiceCaller.CallHostService<SickTimeAccrualBalanceRequest, SickTimeAccrualBalanceResponse>(sickTimeAccrual, HostServices.GET_SICKTIME_ACCRUAL_BALANCE_REQUEST, (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // The response is kept here for the summary grid and also stored on
                        // TimesheetDetailData with its negative-balance warning flag. It is
                        // replaced only on success.
                        SickTimeAccrualBalanceData = response;
                        TimesheetDetailData.SickTimeAccrualBalanceData = SickTimeAccrualBalanceData;
                        TimesheetDetailData.IsDisplaySickTimeNegativeBalanceWarning = response.IsDisplaySickTimeNegativeBalanceWarning;
                        sickTimeAccrualTracking = response.SickTimeAccrualTracking;
                    }
                    else DialogService.ShowMessage(response);
                    // Runs after a failed reply too, so the summary is still built without
                    // sick-time data.
                    callback();
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Sequences the rest of the load through callbacks: pay codes first, then, for a new
        /// timesheet, the copy-previous check, then the sick-time balance, and finally the summary
        /// layout. Each step reads fields the previous one set.
        /// </summary>
        void SupportiveCallsForTimesheetDetailsPage()
        {
            try
            {
                GetTimesheetPayCodes(TimesheetDetailData.TimesheetTypeID.GetValueOrDefault(), () =>
                {
                    // Only new timesheets ask the server whether copy previous is allowed.
                    if (selectedTimesheet.TimesheetID == 0)
                    {
                        ShowHideCopyTimesheet(() =>
                        {
                            SickTimeAccrualBalance(() =>
                            {
                                LoadTimesheetDetailsGrid();
                            });
                        });
                    }
                    else
                    {
                        // Saved timesheets never show the copy-previous button.
                        enableCloneTimesheet = false;
                        SickTimeAccrualBalance(() =>
                        {
                            LoadTimesheetDetailsGrid();
                            IsBusy = false;
                        });
                    }
                });
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }
        /// <summary>
        /// Uses the pay-code details already in TimesheetDetailData instead of calling the server.
        /// callback runs synchronously, before this method returns.
        /// </summary>
        private void GetTimesheetPayCodes(int timesheetTypeID, Action callback)
        {
            try
            {
                TimesheetPayCodesData = TimesheetDetailData.TimesheetPayCodeDetails;
                callback();
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Rebuilds the page around copy data already stored in TimesheetDetailData. Approval
        /// managers are fetched first when approval is required and no manager is named. Then come
        /// the sick-time balance, configuration, tabs and summary, and finally callback.
        /// </summary>
        public void CreateCopyTimesheet(Action callback, AgreementLevelPermissionsResponse agreementPermissions = null)
        {
            GetTimesheetPayCodes(TimesheetDetailData.TimesheetTypeID.GetValueOrDefault(), () =>
            {
                if (TimesheetDetailData.TimeSheetApprovalRequired != null && TimesheetDetailData.TimeSheetApprovalRequired.Value && string.IsNullOrEmpty(TimesheetDetailData.ApprovalManager))
                {
                    GetApproverManager(() =>
                    {
                        SickTimeAccrualBalance(() =>
                        {
                            // Configuration is applied after the sick-time call and before the
                            // views are built, so the copied data and any agreement permissions
                            // decide editability for the new layout.
                            SetTimeshetConfigurationsParameters(agreementPermissions);
                            LoadMoreInfoData();
                            LoadTimesheetDetailsGrid();
                            callback();
                        });
                    });
                }
                else
                {
                    SickTimeAccrualBalance(() =>
                    {
                        SetTimeshetConfigurationsParameters(agreementPermissions);
                        LoadMoreInfoData();
                        LoadTimesheetDetailsGrid();
                        callback();
                    });
                }
            });
        }

        /// <summary>
        /// Rebuilds the summary from scratch. A grid of auto rows is reserved for every optional
        /// block, and each label is placed at rowCount, which advances once for every row actually
        /// used. Afterwards it works out save and submit availability and builds the totals,
        /// entries and footer that depend on it.
        /// </summary>
        private void LoadTimesheetDetailsGrid()
        {
            try
            {
                // Each call creates fresh view objects and assigns them to the bound properties,
                // replacing the previous layout instead of editing it.
                TimesheetDetailsContent = new ContentView();
                TimesheetDetails = new StackLayout();
                var rowCount = 0;
                TimesheetDetailsGrid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };
                // Row reservations mirror the label blocks below; auto rows left without content
                // take no height. Example: a client user approving a timesheet that requires
                // approval, with sick-time tracking, gets 2+4+2+2+4+2+2+2 = 20 rows, while about a
                // dozen labels are placed.
                if (enableCloneTimesheet)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (showClientName)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (isApproveTimesheet)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                if (isApproveTimesheet)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                if (sickTimeAccrualTracking)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                if (timeSheetApprovalRequired)
                {
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });  // timesheetid
                TimesheetDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });  // timesheetid


                //-------------Clone-----------------
                if (IsEditMode && enableCloneTimesheet)
                {
                    var copyTimesheetButton = new Button
                    {
                        Text = CultureUtility.GetResxNameByValue("Copy_previous"),
                        AutomationId = "TimesheetDetailPageButtonCopyTimesheet",
                        Command = CopyPreviousTimesheetCommand,
                        Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                        Margin = new Thickness(0, 0, 0, 20),

                    };
                    copyTimesheetButton.SetValue(Grid.ColumnProperty, 0);
                    TimesheetDetailsGrid.Children.Add(copyTimesheetButton);

                    rowCount++;
                }
                // Labels below are placed in the order Division, Business Unit, Resource Code,
                // Resource, Project Version, Project, period end, PO number, sick time, approval
                // manager and timesheet ID, each present only when its condition holds.
                if (showClientName)
                {
                    var lblDivision = new SmartContentPageLabel
                    {
                        Caption = CultureUtility.GetResxNameByValue("Division"),
                        Text = TimesheetDetailData.ClientName,
                        AutomationId = "TimesheetDetailPageLabelDivisionCaption"
                    };
                    lblDivision.SetValue(Grid.RowProperty, rowCount);
                    TimesheetDetailsGrid.Children.Add(lblDivision);
                    rowCount++;
                }
                if (isApproveTimesheet)
                {
                    var lblBusinessUnit = new SmartContentPageLabel
                    {
                        Caption = CultureUtility.GetResxNameByValue("Business_Unit"),
                        Text = TimesheetDetailData.BusinessUnit,
                        AutomationId = "TimesheetDetailPageLabelBusinessUnit"
                    };
                    lblBusinessUnit.SetValue(Grid.RowProperty, rowCount);
                    TimesheetDetailsGrid.Children.Add(lblBusinessUnit);
                    rowCount++;

                    var lblResourceCode = new SmartContentPageLabel
                    {
                        Caption = CultureUtility.GetResxNameByValue("Resource_Code"),
                        Text = TimesheetDetailData.ResourceCode,
                        AutomationId = "TimesheetDetailPageResourceCode" 
                    };
                    lblResourceCode.SetValue(Grid.RowProperty, rowCount);
                    TimesheetDetailsGrid.Children.Add(lblResourceCode);
                    rowCount++;
                }
                var lblResourceName = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Resource"),
                    Text = TimesheetDetailData.ResourceFullName,
                    AutomationId = "TimesheetDetailPageResourceName" 
                };
                lblResourceName.SetValue(Grid.RowProperty, rowCount);
                TimesheetDetailsGrid.Children.Add(lblResourceName);
                rowCount++;

                TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                if (isApproveTimesheet)
                {
                    var lblProjectVersion = new SmartContentPageLabel
                    {
                        Text = selectedTimesheet.ProjectVersion,
                        Caption = CultureUtility.GetResxNameByValue("Project_Version"),
                        AutomationId = "TimesheetDetailPageProjectVersion" 
                    };
                    lblProjectVersion.SetValue(Grid.RowProperty, rowCount);
                    TimesheetDetailsGrid.Children.Add(lblProjectVersion);
                    rowCount++;
                }
                var lblProjectName = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Project"),
                    Text = TimesheetDetailData.ProjName,
                    AutomationId = "TimesheetDetailPageProjectName"
                };
                lblProjectName.SetValue(Grid.RowProperty, rowCount);
                TimesheetDetailsGrid.Children.Add(lblProjectName);
                rowCount++;

                TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                var lblTimesheetEndingDate = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Period_Ending_Date"),
                    Text = TimesheetDetailData.EndDtDisp,
                    AutomationId = "TimesheetDetailPageTimesheetEndingDate" 
                };
                lblTimesheetEndingDate.SetValue(Grid.RowProperty, rowCount);
                TimesheetDetailsGrid.Children.Add(lblTimesheetEndingDate);
                rowCount++;

                TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                var lblPONumber = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("PO_Number"),
                    Text = TimesheetDetailData.ProjectPONumber,
                    AutomationId = "TimesheetDetailPageTimesheetEndingDate"
                };
                lblPONumber.SetValue(Grid.RowProperty, rowCount);
                TimesheetDetailsGrid.Children.Add(lblPONumber);
                rowCount++;

                TimesheetDetails.Children.Add(TimesheetDetailsGrid);

                // Sick time Accrual tracking
                if (SickTimeAccrualBalanceData != null && sickTimeAccrualTracking && SickTimeAccrualBalanceData.SickTimeCustomizedFieldsCollection != null)
                {
                    if (SickTimeAccrualBalanceData.SickTimeCustomizedFieldsCollection.Any(x => x.Visible == true))
                    {
                        var lblSickTimeAccrual = new SmartContentPageLabel
                        {
                            Caption = SickTimeAccrualBalanceData.SickTimeCustomizedFieldsCollection.FirstOrDefault().Caption,
                            Text = SickTimeAccrualBalanceData.SickTimeBalanceDisplay,
                            AutomationId = "TimesheetDetailPageSickTimeAccrualBalanceData"
                        };
                        lblSickTimeAccrual.SetValue(Grid.RowProperty, rowCount);
                        TimesheetDetailsGrid.Children.Add(lblSickTimeAccrual);
                        rowCount++;
                        TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                    }
                }

                if (timeSheetApprovalRequired)
                {
                    // In edit mode the approval manager takes two rows: an orange caption and a
                    // tappable drop-down that opens the manager picker. Read-only mode uses one
                    // label with the stored name.
                    if (IsEditMode)
                    {
                        var lblApprovalManager = new Label { Style = (Style)Application.Current.Resources["formPage_readOnlyGroup_label"], Text = CultureUtility.GetResxNameByValue("Approval_Manager"), TextColor = Color.FromHex("#FB9800") };
                        lblApprovalManager.SetValue(Grid.RowProperty, rowCount);
                        TimesheetDetailsGrid.Children.Add(lblApprovalManager);
                        rowCount++;
                        TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                        var txtApproverManager = new TelnotraDropDownEntry
                        {
                            TappedCommand = ApproverManagerCommand,
                            AutomationId = "TimeSheetDetailApproverManagerEntry",
                            IsEditable = true
                        };
                        // The two-way binding resolves ApproverManager against the grid's binding
                        // context, so edits in the entry flow back into that property.
                        txtApproverManager.SetBinding(TelnotraDropDownEntry.TextProperty, "ApproverManager", BindingMode.TwoWay);
                        txtApproverManager.SetValue(Grid.RowProperty, rowCount);
                        TimesheetDetailsGrid.Children.Add(txtApproverManager);
                        rowCount++;
                    }
                    else
                    {
                        var lblApprovalManager = new SmartContentPageLabel
                        {
                            Caption = CultureUtility.GetResxNameByValue("Approval_Manager"),
                            Text = TimesheetDetailData.ApprovalManager,
                            AutomationId = "TimesheetDetailPageTimesheetApprovalManager" 
                        };
                        lblApprovalManager.SetValue(Grid.RowProperty, rowCount);
                        TimesheetDetailsGrid.Children.Add(lblApprovalManager);
                        rowCount++;
                        TimesheetDetails.Children.Add(TimesheetDetailsGrid);
                    }

                }

                // A new timesheet shows an empty ID instead of 0.
                var lblTimesheetID = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Timesheet_ID"),
                    Text = selectedTimesheet.TimesheetID > 0 ? selectedTimesheet.TimesheetID.ToString() : string.Empty,
                    AutomationId = "TimesheetDetailPageTimesheetID"
                };
                lblTimesheetID.SetValue(Grid.RowProperty, rowCount);
                TimesheetDetailsGrid.Children.Add(lblTimesheetID);
                rowCount++;

                TimesheetDetails.Children.Add(TimesheetDetailsGrid);

                if (selectedTimesheet.TimesheetID > 0)
                {
                    // For a saved timesheet, the server's save and submit flags count only when
                    // the timesheet is editable, the edit button is allowed and both limited-view
                    // permissions are true. Otherwise both are turned off.
                    if (isEditable && TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.EditButtonVisibility && (limitedViewTimesheetHideResourceName && limitedViewTimesheetHideResourceRate))
                    {
                        isSaveTimesheet = TimesheetDetailData.TimesheetControlProperties.SaveButtonVisibility;
                        isSubmitTimesheet = TimesheetDetailData.TimesheetControlProperties.SubmitButtonVisibility;
                    }
                    else
                    {
                        isSaveTimesheet = isSubmitTimesheet = false;
                    }
                }
                else
                {
                    // A new timesheet takes the server's save and submit flags as long as it is
                    // editable.
                    isSaveTimesheet = isEditable && TimesheetDetailData.TimesheetControlProperties.SaveButtonVisibility;
                    isSubmitTimesheet = isEditable && TimesheetDetailData.TimesheetControlProperties.SubmitButtonVisibility;
                }
                // The calls below read isSaveTimesheet and isSubmitTimesheet, so they must follow
                // the block above. LoadPayCodesTotalsDetails appends its grid to TimesheetDetails
                // after the summary grid.
                TimesheetDetailsContent.Content = TimesheetDetails;
                LoadPayCodesTotalsDetails();
                LoadTimesheetEntryGrid();
                LoadFooterButton();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Asks the server whether copy previous is allowed for this project and period end.
        /// callback runs after any reply, and a failed reply leaves enableCloneTimesheet unchanged.
        /// </summary>
        public void ShowHideCopyTimesheet(Action callback)
        {
            try
            {
                IsBusy = true;
                var request = new ShowHideCopyTimesheetRequest
                {
                    ProjectID = TimesheetDetailData.ProjectID,
                    TimesheetEndDate = TimesheetDetailData.EndDt,
                    LoggedonUser = UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<ShowHideCopyTimesheetRequest, ShowHideCopyTimesheetResponse>(request, HostServices.SHOWHIDE_COPY_TIMESHEET_REQUEST, (response) =>
                {
                    if (response.ResultSuccess)
                    {
                        // Even a successful reply may carry messages, and they are shown before
                        // continuing.
                        if (response.ResultMessages.Any())
                        {
                            DialogService.ShowMessage(response);
                        }
                        enableCloneTimesheet = response.EnableCloneTimesheet;
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                    callback();
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds the Entries section. An optional Add Entry button goes in row 0. When entries
        /// exist, a sort bar and a content host go in row 1, and the initial sort is applied, which
        /// fills the host.
        /// </summary>
        private void LoadTimesheetEntryGrid()
        {
            try
            {
                #region Layout
                TimesheetEntriesGrid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
                TimesheetEntriesGrid.RowSpacing = 0;
                TimesheetEntriesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Add Entry needs edit mode, an editable timesheet, and at least one of save or
                // submit.
                if (IsEditMode && isEditable)
                {
                    if (isSaveTimesheet || isSubmitTimesheet)
                    {
                        var btnAddEntry = new Button
                        {
                            Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                            Text = CultureUtility.GetResxNameByValue("Add_Entry"),
                            Command = AddEditTimesheetCommand,
                            AutomationId = "TimessehtDetailAddLabel",
                            Margin = new Thickness(0, 0, 0, 20)
                        };
                        TimesheetEntriesGrid.Children.Add(btnAddEntry);
                    }
                }

                // With no entries, no sort bar or content host is created, and no sort is applied.
                if (TimesheetDetailData.TimeSheetEntryList != null && TimesheetDetailData.TimeSheetEntryList.Count > 0)
                {
                    var tabLayout = new Grid
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    tabLayout.RowDefinitions.Add(new RowDefinition { Height = 40 });
                    tabLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    tabLayout.ColumnSpacing = 0;
                    tabLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                    tabLayout.SetValue(Grid.RowProperty, 1);
                    TimesheetEntriesGrid.Children.Add(tabLayout);

                    // The Date sort is offered for timesheet types other than Periodic and
                    // Milestone.
                    if (TimesheetDetailData.TimesheetTypeID.Value != (int)Utilities.Enums.TimesheetType.Periodic)
                    {
                        if (TimesheetDetailData.TimesheetTypeID.Value != (int)Utilities.Enums.TimesheetType.Milestone)
                        {
                            isDateTab = true;
                        }
                    }
                    // The Track Code sort is offered only when at least one entry has a non-empty
                    // track code name.
                    isTrackCodeTab = TimesheetDetailData.TimeSheetEntryList != null ? TimesheetDetailData.TimeSheetEntryList.Any(p => !string.IsNullOrEmpty(p.TrackCodeName)) : false;

                    // Column 0 holds the Sort by label and column 1 always exists; Date and Track
                    // Code each add one more. Example: with both offered there are four columns
                    // holding Sort by, Date, Track Code and Pay Code in columns 0 to 3. With
                    // neither, Pay Code sits in column 1.
                    tabLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    tabLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    if (isDateTab)
                    {
                        tabLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    }
                    if (isTrackCodeTab)
                    {
                        tabLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    }
                    var column = 0;
                    var lblSortByTitle = new Label
                    {
                        Text = CultureUtility.GetResxNameByValue("Sort_by_dot"),
                        Style = (Style)Application.Current.Resources["DetailLabelFontBold"],
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(5, 0, 8, 0)
                    };
                    lblSortByTitle.SetValue(Grid.ColumnProperty, 0);
                    tabLayout.Children.Add(lblSortByTitle);
                    column++;


                    if (isDateTab)
                    {
                        var dateLayout = new StackLayout
                        {
                            BackgroundColor = Color.White,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };

                        var checkUncheckeBtn = new CheckUncheckedCircle { HeightRequest = 22, WidthRequest = 22, AutomationId = "TimesheetDetailEntryDateRadioButton" };
                        checkUncheckeBtn.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsDateTabSelected");
                        dateLayout.Children.Add(checkUncheckeBtn);

                        var dateLabel = new Label { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "TimesheetDetailEntryDateTabLabel" };
                        dateLabel.Text = CultureUtility.GetResxNameByValue("Date");
                        dateLayout.Children.Add(dateLabel);

                        // One recognizer is shared by the label, the layout and the check circle,
                        // so a tap on any of them applies the Date sort.
                        var tapGestureRecognizerForDate = new TapGestureRecognizer();
                        tapGestureRecognizerForDate.Command = TimesheetEntryTabCommand;
                        tapGestureRecognizerForDate.CommandParameter = (int)TimeSheetEntryTabType.DateTab;
                        dateLabel.GestureRecognizers.Add(tapGestureRecognizerForDate);
                        dateLayout.GestureRecognizers.Add(tapGestureRecognizerForDate);
                        checkUncheckeBtn.GestureRecognizers.Add(tapGestureRecognizerForDate);
                        dateLayout.SetValue(Grid.ColumnProperty, column);
                        column++;
                        tabLayout.Children.Add(dateLayout);
                    }
                    if (isTrackCodeTab)
                    {
                        var trackCodeLayout = new StackLayout
                        {
                            BackgroundColor = Color.White,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };

                        var checkUncheckeBtn = new CheckUncheckedCircle { HeightRequest = 22, WidthRequest = 22, AutomationId = "TimesheetDetailEntryTrackCodeRadioButton" };
                        checkUncheckeBtn.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsTrackCodeSelected");
                        trackCodeLayout.Children.Add(checkUncheckeBtn);

                        var trackCodelabel = new Label { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "TimesheetDetailEntryDateTabLabel" };
                        trackCodelabel.Text = CultureUtility.GetResxNameByValue("Track_Code");
                        trackCodeLayout.Children.Add(trackCodelabel);

                        var trackCodeTapGestureRecognizerForDate = new TapGestureRecognizer();
                        trackCodeTapGestureRecognizerForDate.Command = TimesheetEntryTabCommand;
                        trackCodeTapGestureRecognizerForDate.CommandParameter = (int)TimeSheetEntryTabType.TrackCodeTab;
                        trackCodelabel.GestureRecognizers.Add(trackCodeTapGestureRecognizerForDate);
                        trackCodeLayout.GestureRecognizers.Add(trackCodeTapGestureRecognizerForDate);
                        checkUncheckeBtn.GestureRecognizers.Add(trackCodeTapGestureRecognizerForDate);
                        trackCodeLayout.SetValue(Grid.ColumnProperty, column);
                        column++;
                        tabLayout.Children.Add(trackCodeLayout);
                    }

                    {
                        // The Pay Code sort is always offered and takes the last column, at the
                        // index column has reached.
                        var publicTrackCodeLayout = new StackLayout
                        {
                            BackgroundColor = Color.White,
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };

                        var checkUncheckeBtn = new CheckUncheckedCircle { HeightRequest = 22, WidthRequest = 22, AutomationId = "TimesheetDetailEntryTrackCodeRadioButton"};
                        checkUncheckeBtn.SetBinding(CheckUncheckedCircle.IsCheckedProperty, "IsPayCodeCodeSelected");
                        publicTrackCodeLayout.Children.Add(checkUncheckeBtn);

                        var publicTrackCodelabel = new Label { Style = (Style)Application.Current.Resources["labelRadioButtonTextStacked"], AutomationId = "TimesheetDetailEntryDateTabLabel" };
                        publicTrackCodelabel.Text = CultureUtility.GetResxNameByValue("Pay_Code");
                        publicTrackCodeLayout.Children.Add(publicTrackCodelabel);

                        var publicTrackCodeTapGestureRecognizer = new TapGestureRecognizer();
                        publicTrackCodeTapGestureRecognizer.Command = TimesheetEntryTabCommand;
                        publicTrackCodeTapGestureRecognizer.CommandParameter = (int)TimeSheetEntryTabType.PayCodeTab;
                        publicTrackCodelabel.GestureRecognizers.Add(publicTrackCodeTapGestureRecognizer);
                        publicTrackCodeLayout.GestureRecognizers.Add(publicTrackCodeTapGestureRecognizer);
                        checkUncheckeBtn.GestureRecognizers.Add(publicTrackCodeTapGestureRecognizer);
                        publicTrackCodeLayout.SetValue(Grid.ColumnProperty, column);
                        tabLayout.Children.Add(publicTrackCodeLayout);
                    }

                    // The content host sits in row 1, under the 40-unit sort bar row.
                    // LoadEntryGrid fills it with the bound entry stack.
                    TimesheetEntriesStackLyaout = new ContentView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    TimesheetEntriesStackLyaout.SetValue(Grid.RowProperty, 1);

                    // The span equals the number of columns created above: 4 with both optional
                    // sorts, 3 with one, 2 with neither. The entry list therefore spans the full
                    // width.
                    if (isDateTab && isTrackCodeTab)
                    {
                        TimesheetEntriesStackLyaout.SetValue(Grid.ColumnSpanProperty, 4);
                    }
                    else if ((isDateTab && !isTrackCodeTab) || (!isDateTab && isTrackCodeTab))
                    {
                        TimesheetEntriesStackLyaout.SetValue(Grid.ColumnSpanProperty, 3);
                    }
                    else
                    {
                        TimesheetEntriesStackLyaout.SetValue(Grid.ColumnSpanProperty, 2);
                    }


                    tabLayout.Children.Add(TimesheetEntriesStackLyaout);

                    // Tab value 1 is applied when a Date sort exists, otherwise tab value 2.
                    // TimesheetEntryTab matches these integers against TimeSheetEntryTabType.
                    if (isDateTab)
                    {
                        TimesheetEntryTab(1);
                    }
                    else
                    {
                        TimesheetEntryTab(2);
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }


        /// <summary>
        /// Binds a new StackLayout to the current TimeSheetEntryList with GetTemplateGrid as its
        /// item template. TimesheetEntriesStackLyaout must already exist, so this runs only after
        /// LoadTimesheetEntryGrid created it.
        /// </summary>
        void LoadEntryGrid()
        {
            var gridItemTemplate = new DataTemplate(() => GetTemplateGrid());
            var stack = new StackLayout { Padding = new Thickness(0, 0, 0, 30) };
            BindableLayout.SetItemsSource(stack, TimeSheetEntryList);
            BindableLayout.SetItemTemplate(stack, gridItemTemplate);
            TimesheetEntriesStackLyaout.Content = stack;
        }

        /// <summary>
        /// Adds one block per pay code to a new totals grid and appends it under the summary.
        /// TimesheetDetails must already have been created by LoadTimesheetDetailsGrid.
        /// </summary>
        private void LoadPayCodesTotalsDetails()
        {
            try
            {
                PayCodesTotalInfoGrid = new Grid();

                foreach (var item in TimesheetPayCodesData)
                {
                    PayCodesTotalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                // A fixed 1-unit row follows the per-pay-code rows.
                PayCodesTotalInfoGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
                var rowCount = 0;
                foreach (var item in TimesheetPayCodesData)
                {
                    // i is the next free row inside one block. With both rates shown, the header
                    // takes row 0, supplier rate 1, customer rate 2, units 3, supplier amount 4
                    // and customer amount 5, filling the six reserved rows. With neither rate,
                    // units land in row 1.
                    var i = 0;
                    var grid = new Grid();
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    var header = new SectionHeaderWrapper { Caption = CultureUtility.GetResxNameByValue("Total") + " " + item.PayCode };
                    grid.Children.Add(header);
                    // Pay-rate rows show the resource rate and pay total in the pay currency;
                    // bill-rate rows show the bill rate and total in the bill currency. Each pair
                    // appears only when the response allows it.
                    if (TimesheetDetailData.ShouldDisplayPayRate)
                    {
                        i++;
                        var regularRateInfoGrid = new GroupInlineGridWrapper { Caption = CultureUtility.GetResxNameByValue("Supplier_rate", true), Text = item.ResourceRate + " " + TimesheetDetailData.PayCurrencyCode, AutomationId = "TimesheetDetailPageRegularRateGrid" };
                        regularRateInfoGrid.SetValue(Grid.RowProperty, i);
                        grid.Children.Add(regularRateInfoGrid);
                    }

                    if (TimesheetDetailData.ShouldDisplayBillRate)
                    {
                        i++;
                        var overTimeInfoGrid = new GroupInlineGridWrapper { Caption = CultureUtility.GetResxNameByValue("Customer_Rate", true), Text = item.ZCBillRate + " " + TimesheetDetailData.BillCurrencyCode, AutomationId = "TimesheetDetailPageCustomerRateGrid" };
                        overTimeInfoGrid.SetValue(Grid.RowProperty, i);
                        grid.Children.Add(overTimeInfoGrid);
                    }

                    i++;
                    var doubleTimeInfoGrid = new GroupInlineGridWrapper { Caption = CultureUtility.GetResxNameByValue("Total") + " " + CultureUtility.GetResxNameByValue("Units", true), Text = item.Units_dv, AutomationId = "TimesheetDetailPageUnitsGrid" };
                    doubleTimeInfoGrid.SetValue(Grid.RowProperty, i);
                    grid.Children.Add(doubleTimeInfoGrid);

                    if (TimesheetDetailData.ShouldDisplayPayRate)
                    {
                        i++;
                        var totalResourceAmountInfoGrid = new GroupInlineGridWrapper { Caption = CultureUtility.GetResxNameByValue("Total_Supplier_Amount", true), Text = item.ResourcePayTotal + " " + TimesheetDetailData.PayCurrencyCode, AutomationId = "TimesheetDetailPageTotalResourceAmountGrid" };
                        totalResourceAmountInfoGrid.SetValue(Grid.RowProperty, i);
                        grid.Children.Add(totalResourceAmountInfoGrid);
                    }

                    if (TimesheetDetailData.ShouldDisplayBillRate)
                    {
                        i++;
                        var totalResourceAmountInfoGrid = new GroupInlineGridWrapper { Caption = CultureUtility.GetResxNameByValue("Total") + " " + CultureUtility.GetResxNameByValue("Customer_Amount", true), Text = item.ZCBillTotal + " " + TimesheetDetailData.BillCurrencyCode, AutomationId = "TimesheetDetailPageTotalResourceAmountGrid" };
                        totalResourceAmountInfoGrid.SetValue(Grid.RowProperty, i);
                        grid.Children.Add(totalResourceAmountInfoGrid);

                    }


                    // Each block is wrapped in a StackLayout placed at its own row of the totals
                    // grid, so block order follows TimesheetPayCodesData.
                    var stackLayout = new StackLayout { };
                    stackLayout.Children.Add(grid);
                    stackLayout.SetValue(Grid.RowProperty, rowCount);
                    rowCount++;
                    PayCodesTotalInfoGrid.Children.Add(stackLayout);
                }
                TimesheetDetails.Children.Add(PayCodesTotalInfoGrid);
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }

        }

        private void LoadNotesHistory()
        {
            try
            {
                // Sets ApplicationDataViewModel to a note context for this timesheet, then creates
                // a new notes view model. Adding notes requires edit mode, an editable timesheet,
                // the edit or save flag, and the add-and-save permission.
                ApplicationDataViewModel = new Note
                {
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                    PKID = selectedTimesheet.TimesheetID,
                    ObjectID = (int)Module.Timesheets,
                    ParentPKID = TimesheetDetailData.ProjectID,
                    IsPIReq = false,
                    ObjectStatusID = TimesheetDetailData.StatusID,
                    NotesTitle = CultureUtility.GetResxNameByValue("Timesheet") + " " + CultureUtility.GetResxNameByValue("Note"),
                    VendorID = TimesheetDetailData.VendorID,
                    RequisitionTypeID = selectedTimesheet.RequisitionTypeID,
                    ShowAddNoteButton = IsEditMode && isEditable && (TimesheetDetailData.TimesheetControlProperties.EditButtonVisibility || TimesheetDetailData.TimesheetControlProperties.SaveButtonVisibility) && canAddAndSave.Value
                };
                NotesViewModel = new NotesListContentPageViewModel();
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Rebuilds the More Info tab list in display order. Entries (1), Adjustment Track (3) and
        /// Notes (2) always appear. Attachments (5), Track Codes (4), Managed Projects (7) and
        /// Additional Information (6) depend on the response and permissions. The tab commands
        /// switch on these IDs.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Entries"),
                    TabID = 1
                },
                new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Adjustment_Track"),
                    TabID = 3
                }
            };
            if (TimesheetDetailData.EnableTimesheetAttachment)
            {
                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Attachments"),
                    TabID = 5
                });
            }
            // Track Codes needs an editable timesheet, at least one of save, edit or submit, track
            // codes on the timesheet, and permission to add or assign them.
            if (isEditable)
            {
                if (TimesheetDetailData.TimesheetControlProperties.SaveButtonVisibility || TimesheetDetailData.TimesheetControlProperties.EditButtonVisibility || TimesheetDetailData.TimesheetControlProperties.SubmitButtonVisibility)
                {
                    if (TimesheetDetailData.HasTrackCode && (TimesheetDetailData.HasAddTrackcodePermission || TimesheetDetailData.HasAssignTrackcodePermission))
                    {
                        MoreInfoOptions.Add(new MoreInfoTab
                        {
                            IsSelectedTab = false,
                            TabCaption = CultureUtility.GetResxNameByValue("Track_Codes"),
                            TabID = 4
                        });
                    }
                }
            }
            if (ManagedProject != null && ManagedProject.ShowManagedProject)
            {
                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Managed_Projects"),
                    TabID = 7
                });
            }
            MoreInfoOptions.Add(new MoreInfoTab
            {
                IsSelectedTab = false,
                TabCaption = CultureUtility.GetResxNameByValue("Notes"),
                TabID = 2
            });
            // Example: a saved editable timesheet with attachments and custom fields, but no track
            // codes and no managed project, lists Entries, Adjustment Track, Attachments, Notes
            // and Additional Information.
            if (TimesheetDetailData.TimesheetCustomFields != null && TimesheetDetailData.TimesheetCustomFields.Any())
            {
                MoreInfoOptions.Add(new MoreInfoTab
                {
                    IsSelectedTab = false,
                    TabCaption = CultureUtility.GetResxNameByValue("Additional_Information"),
                    TabID = 6
                });
            }

            // A tab chosen earlier stays the secondary tab across reloads; otherwise the first
            // option becomes the default. An empty list gives an empty caption.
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

            // An attachments view model that already exists has its add permission refreshed to
            // match the new editability.
            if (AttachmentsVM != null)
            {
                AttachmentsVM.CanAddAttachment = IsEditMode && isEditable && canAddAndSave.Value;
            }
        }

        /// <summary>
        /// Chooses one footer layout, taking the first branch whose condition holds.
        /// IsFooterButtonsVisible starts true and is set false only when no owner layout applies.
        /// </summary>
        private void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16;

            if (TimesheetDetailData.StatusID == (int)Rejected && !isApproveTimesheet
                && TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.EditButtonVisibility) // If timesheet status is Rejected then the Resubmit btn should appear instead of Edit/Submit btn
            {
                // Only resource and vendor users get the resubmit flag. It is never cleared in
                // this method, so it persists until ResubmitProceedCommand succeeds.
                if (UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource
                    || UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor)
                {
                    reSubmitTimesheet = true;
                }
            }
            // Owner layouts in priority order: Cancel, Save and Submit at 25, 25 and 50 percent
            // when both are allowed. Then Cancel plus Save, or Cancel plus Submit, at 30 and 70.
            // Then Cancel plus Resubmit for a rejected timesheet, then Cancel plus Edit in
            // read-only mode. Otherwise no footer.
            if (!isApproveTimesheet)
            {
                if (IsEditMode && !reSubmitTimesheet && isSaveTimesheet && isSubmitTimesheet && isEditTimesheetPermssion)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSaveButton(1);
                    SetSubmitButton(2);
                }
                else if (IsEditMode && !reSubmitTimesheet && isSaveTimesheet && isEditTimesheetPermssion)
                {
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSaveButton(1, true);
                }
                else if (IsEditMode && !reSubmitTimesheet && isSubmitTimesheet && isEditTimesheetPermssion)
                {
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetSubmitButton(1, true);
                }
                else if (reSubmitTimesheet && isEditTimesheetPermssion)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetResubmitButton(1, true);
                }
                else if (!IsEditMode && !reSubmitTimesheet && (isSaveTimesheet || isSubmitTimesheet) && isEditTimesheetPermssion)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.7, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetEditButton(1, true);
                }
                else
                {
                    IsFooterButtonsVisible = false;
                }
            }

            else
            {
                FooterButtonsContent.Padding = new Thickness(0);
                // Approval layout: with both approve and reject allowed, Cancel, Decline and
                // Approve go in columns 0 to 2 without column definitions; with approve only,
                // Cancel and Approve split evenly. If neither holds, the grid stays empty while
                // still marked visible.
                if (TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.ApproveButtonVisibility && TimesheetDetailData.TimesheetControlProperties.RejectButtonVisibility)
                {
                    SetCancelButton(0);
                    SetDeclineButton(1);
                    SetApproveButton(2);
                }
                else if (TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.ApproveButtonVisibility)
                {
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                    FooterButtonsContent.ColumnSpacing = 16;
                    FooterButtonsContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                    SetCancelButton(0);
                    SetApproveButton(1);
                }
            }
        }
        private void SetCancelButton(int col, bool isColSpan = false)
        {
            // Cancel navigates back and does not save.
            Button cancelButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                Command = new Command(() => AppNavigationService.GoBack()),
                Style = (Style)Application.Current.Resources["formPage_button"]
            };

            cancelButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(cancelButton);
        }
        private void SetSaveButton(int col, bool isColSpan = false)
        {
            Button saveButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Save"),
                Command = SaveTimesheetCommand,
                AutomationId = "TimesheetDetailSaveButton",
                Style = (Style)Application.Current.Resources["formPage_button"]
            };
            saveButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(saveButton);
        }
        private void SetSubmitButton(int col, bool isColSpan = false)
        {
            Button editButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Submit"),
                Command = SubmitTimesheetCommand,
                AutomationId = "TimesheetDetailEditButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            editButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(editButton);
        }
        private void SetResubmitButton(int col, bool isColSpan = false)
        {
            // Resubmit opens the confirmation popup instead of sending anything.
            Button resubmitButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_EditSubmit"),
                Command = ResubmitCommand,
                AutomationId = "TimesheetDetailReSubmitButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            resubmitButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(resubmitButton);
        }
        /// <summary>
        /// Uses the same caption as resubmit, but runs EditCommand, which reloads the page in edit
        /// mode without a server call to change the status.
        /// </summary>
        private void SetEditButton(int col, bool isColSpan = false)
        {
            Button editButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_EditSubmit"),
                Command = EditCommand,
                AutomationId = "TimesheetDetailEditButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            editButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(editButton);
        }
        private void SetApproveButton(int col, bool isColSpan = false)
        {
            Button approveButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                Command = ApproveTimesheetCommand,
                AutomationId = "TimesheetDetailApproveButton",
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"]
            };
            approveButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(approveButton);
        }
        private void SetDeclineButton(int col, bool isColSpan = false, bool isDeclineButtonVisible = true)
        {
            // The button is visible by default, and the only caller keeps that default.
            var declineButton = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
                Command = DeclineTimesheetCommand,
                AutomationId = "TimesheetDetailDeclineButton",
                Style = (Style)Application.Current.Resources["formPage_buttonBlueReverse"],
                IsVisible = isDeclineButtonVisible
            };
            declineButton.SetValue(Grid.ColumnProperty, col);
            FooterButtonsContent.Children.Add(declineButton);
        }

        /// <summary>
        /// Resets all three sort flags, records the tab for GetTemplateGrid, and replaces
        /// TimeSheetEntryList with a sorted copy. Dates are ordered newest first, pay codes and
        /// track codes by name ascending. An unmatched value leaves the list empty. LoadEntryGrid
        /// then rebinds the visible stack.
        /// </summary>
        void TimesheetEntryTab(int tabName)
        {
            TimeSheetEntryList = new ObservableCollection<TimesheetEntry>();
            IsDateTabSelected = false;
            IsTrackCodeSelected = false;
            IsPayCodeCodeSelected = false;
            // Must be set before LoadEntryGrid, because the item template reads it for every card
            // it builds.
            selectedTab = tabName;
            switch (tabName)
            {
                case (int)TimeSheetEntryTabType.DateTab:
                    IsDateTabSelected = true;
                    TimeSheetEntryList = TimesheetDetailData.TimeSheetEntryList.OrderByDescending(p => p.TimesheetEntryDate).ToObservableCollection();
                    break;
                case (int)TimeSheetEntryTabType.PayCodeTab:
                    IsPayCodeCodeSelected = true;
                    TimeSheetEntryList = TimesheetDetailData.TimeSheetEntryList.OrderBy(p => p.PayCodeName).ToObservableCollection();
                    break;
                case (int)TimeSheetEntryTabType.TrackCodeTab:
                    IsTrackCodeSelected = true;
                    TimeSheetEntryList = TimesheetDetailData.TimeSheetEntryList.OrderBy(p => p.TrackCodeName).ToObservableCollection();
                    break;
            }
            LoadEntryGrid();
        }

        /// <summary>
        /// Builds one entry card. Its bindings resolve against the TimesheetEntry that
        /// BindableLayout sets as the card's binding context.
        /// </summary>
        Frame GetTemplateGrid()
        {
            Frame frame = new Frame { Style = (Style)Application.Current.Resources["panelContainer_frameBlue"], Padding = new Thickness(2) };
            Grid outerGridFrame = new Grid { BackgroundColor = (Color)Application.Current.Resources["Color_0D3267B0"] };
            // Entries the user can open get the orange frame and lighter backgrounds. This is the
            // same condition that adds the arrow tap target below.
            if (IsEditMode && !reSubmitTimesheet && isSubmitTimesheet)
            {
                frame.BorderColor = (Color)Application.Current.Resources["Color_FB9800"];
                outerGridFrame.BackgroundColor = (Color)Application.Current.Resources["Color_FFFBF8"];
                frame.BackgroundColor = (Color)Application.Current.Resources["Color_FCFCFC"];
            }
            outerGridFrame.Padding = new Thickness(14, 12, 13, 12);
            outerGridFrame.RowSpacing = 0;
            outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outerGridFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            outerGridFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });
            var row = 0;
            // SetDate, SetTrackCode and SetPayCode each place one label at the row they receive
            // and return the next row. The true argument highlights the field that matches the
            // current sort. Example: the date sort puts date in 0, track code in 1, pay code in 2
            // and units in 3.
            if (selectedTab == (int)TimeSheetEntryTabType.DateTab)
            {
                row = SetPayCode(SetTrackCode(SetDate(row, outerGridFrame, true), outerGridFrame), outerGridFrame);
            }
            else if (selectedTab == (int)TimeSheetEntryTabType.PayCodeTab)
            {
                row = SetPayCode(SetTrackCode(SetDate(row, outerGridFrame), outerGridFrame), outerGridFrame, true);
            }
            else if (selectedTab == (int)TimeSheetEntryTabType.TrackCodeTab)
            {
                row = SetPayCode(SetTrackCode(SetDate(row, outerGridFrame), outerGridFrame, true), outerGridFrame);
            }

            Label lableUnits = new Label { Style = (Style)Application.Current.Resources["panelDataTextLabel"], AutomationId = "TimesheetDetailUnitLabel" };
            lableUnits.FormattedText = new FormattedString
            {
                Spans =
                    {
                        new Span
                        {
                            Text = CultureUtility.GetResxNameByValue("Units",true), Style = (Style)Application.Current.Resources["ApproveSpan"], AutomationId = "TimesheetDetailUnitSpan"
                        },
                        new Span
                        {
                            AutomationId = "TimesheetDetailUnitSpanValue" ,
                        }
                    }
            };
            lableUnits.FormattedText.Spans[1].SetBinding(Span.TextProperty, "Units_dv");
            lableUnits.SetValue(Grid.RowProperty, row);
            outerGridFrame.Children.Add(lableUnits);
            row++;

            // The meal-period row is added only when needed. The card has four fixed rows, and one
            // more row is added here and another for custom fields.
            if (TimesheetDetailData.DisplayRegulatoryMealPeriod)
            {
                outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Label lableMealPeriod = new Label { Style = (Style)Application.Current.Resources["panelDataTextLabel"], AutomationId = "TimesheetDetailRegulatoryMealPeriodLabel" };
                lableMealPeriod.FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = CultureUtility.GetResxNameByValue("Regulatory_MealPeriod_Caption", true),
                            Style = (Style)Application.Current.Resources["ApproveSpan"],
                            AutomationId = "TimesheetDetailRegulatoryMealPeriodSpan"
                        },
                        new Span
                        {
                            AutomationId = "TimesheetDetailRegulatoryMealPeriodSpanValue",
                        }
                    }
                };
                lableMealPeriod.FormattedText.Spans[1].SetBinding(Span.TextProperty, "DisplayedRegulatoryMealBreakValueCation");
                lableMealPeriod.SetValue(Grid.RowProperty, row);
                outerGridFrame.Children.Add(lableMealPeriod);
                row++;
            }

            // Custom fields always take the next row, after units or the meal period.
            outerGridFrame.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            TelnotraUDFListControl udfListControl = new TelnotraUDFListControl
            {
                Margin = new Thickness(0, 0, 0, 0),
                IsNA = true,
                UDFListLayoutOrientation = "Horizontal"
            };
            udfListControl.SetBinding(TelnotraUDFListControl.UDFListProperty, "TimeDetailCustomFields");
            udfListControl.SetValue(Grid.RowProperty, row);
            outerGridFrame.Children.Add(udfListControl);

            // The arrow spans five rows in column 1 and carries the tap. The recognizer is added
            // to both the container and the image, so a tap on either opens the entry.
            if (IsEditMode && !reSubmitTimesheet && isSubmitTimesheet)
            {
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Command = TimesheetEntrySelectedCommand;
                // Binding the parameter to '.' passes the card's own TimesheetEntry to
                // TimesheetEntrySelectedCommand.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var timesheetEntrySelectedCommand = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = new Image { Source = "icon_arrow_right_orange_big_2x.png", HorizontalOptions = LayoutOptions.End, WidthRequest = 48, BackgroundColor = Color.Transparent, Scale = 1.2 }
                };
                timesheetEntrySelectedCommand.GestureRecognizers.Add(tapGestureRecognizer);
                timesheetEntrySelectedCommand.Content.GestureRecognizers.Add(tapGestureRecognizer);
                timesheetEntrySelectedCommand.SetValue(Grid.RowProperty, 0);
                timesheetEntrySelectedCommand.SetValue(Grid.RowSpanProperty, 5);
                timesheetEntrySelectedCommand.SetValue(Grid.ColumnProperty, 1);
                outerGridFrame.Children.Add(timesheetEntrySelectedCommand);
            }

            frame.Content = outerGridFrame;
            return frame;
        }
        /// <summary>
        /// IsgroupBy gives the caption and the value the highlight colour; otherwise both use the
        /// muted colour. Returns rowCount plus one.
        /// </summary>
        private int SetPayCode(int rowCount, Grid gd, bool IsgroupBy = false)
        {

            Label lablePayCode = new Label { Style = (Style)Application.Current.Resources["panelDataTextLabel"], AutomationId = "TimesheetDetailSetPayCodeLabel" };
            lablePayCode.FormattedText = new FormattedString
            {
                Spans =
                    {
                        new Span
                        {
                            Text =CultureUtility.GetResxNameByValue("Pay_Code", true),Style = (Style)Application.Current.Resources["ApproveSpan"],
                            AutomationId = "TimesheetDetailSetPayCodeSpan",
                            TextColor= IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                        },
                        new Span
                        {
                            AutomationId = "TimesheetDetailSetPayCodeSpanValue" ,
                            TextColor = IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                        }
                    }
            };
            lablePayCode.FormattedText.Spans[1].SetBinding(Span.TextProperty, "PayCodeDesc");
            lablePayCode.SetValue(Grid.RowProperty, rowCount);
            gd.Children.Add(lablePayCode);
            rowCount++;
            return rowCount;
        }

        private int SetDate(int rowCount, Grid gd, bool IsgroupBy = false)
        {

            Label labelDate = new Label { Style = (Style)Application.Current.Resources["panelDataTextLabel"], AutomationId = "TimesheetDetailDateLabel" };
            labelDate.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = CultureUtility.GetResxNameByValue("Date", true),
                        Style = (Style)Application.Current.Resources["ApproveSpan"],
                        AutomationId = "TimesheetDetailDateSpan",
                        TextColor= IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                    },
                    new Span
                    {
                        AutomationId = "TimesheetDetailDateSpanValue" ,
                        TextColor= IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                    }
                }
            };
            labelDate.FormattedText.Spans[1].SetBinding(Span.TextProperty, "TimesheetEntryDateDisplay");
            labelDate.SetValue(Grid.RowProperty, rowCount);
            // Visibility binds to the entry's IsDateMinValue property.
            labelDate.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "IsDateMinValue");
            gd.Children.Add(labelDate);
            rowCount++;
            return rowCount;
        }

        private int SetTrackCode(int rowCount, Grid gd, bool IsgroupBy = false)
        {
            Label lableTrackCode = new Label { Style = (Style)Application.Current.Resources["panelDataTextLabel"], AutomationId = "TimesheetDetailSetTrackCodeLabel" };
            // Visibility binds to the entry's IsEmptyTrackCode property.
            lableTrackCode.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "IsEmptyTrackCode");
            lableTrackCode.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        Text = CultureUtility.GetResxNameByValue("Track_Code", true),
                        Style = (Style)Application.Current.Resources["ApproveSpan"],
                        AutomationId = "TimesheetDetailSetTrackCodeLabelSpan",
                        TextColor= IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                    },
                    new Span
                    {
                        AutomationId = "TimesheetDetailSetTrackCodeLabelSpanValue",
                        TextColor= IsgroupBy? (Color)Application.Current.Resources["Color_293F96"]: (Color)Application.Current.Resources["Color_CC444444"]
                    }
                }
            };
            lableTrackCode.FormattedText.Spans[1].SetBinding(Span.TextProperty, "TrackCodeName");
            lableTrackCode.SetValue(Grid.RowProperty, rowCount);
            gd.Children.Add(lableTrackCode);
            rowCount++;
            return rowCount;
        }

        /// <summary>
        /// Queues exactly one item for selectedTimesheet, replacing anything queued before. Approve
        /// sends it at once and shows the results; decline first loads reject reasons.
        /// </summary>
        private void ApproveOrDeclineTimesheet(int actionTypeID)
        {
            try
            {
                SelectedTimesheetsForApprovals.Clear();
                // With limitedViewTimesheetHideResourceName true, the name reads '<resource name>
                // .. 42' for ID 42; otherwise it is just '42'. CallApprovePopup later turns commas
                // in this name into ' .. '.
                var selectedTimesheetForApprovals = new ApproveDeclineTimeSheetDetail
                {
                    TimeSheetID = selectedTimesheet.TimesheetID,
                    TimesheetName = limitedViewTimesheetHideResourceName ? selectedTimesheet.ResourceName + " .. " + selectedTimesheet.TimesheetID.ToString() : selectedTimesheet.TimesheetID.ToString()
                };

                if (actionTypeID == (int)ApprovalActionType.Approve)
                {
                    selectedTimesheetForApprovals.SelectedActionType = ApprovalActionType.Approve;
                    SelectedTimesheetsForApprovals.Add(selectedTimesheetForApprovals);
                    // Passes a copy of the queue to the service and titles the result popup
                    // Approve, with approve-typed items listed.
                    CallApproveDeclineServices(SelectedTimesheetsForApprovals.ToList(), (int)(ApprovalActionType.Approve), (result) =>
                    {
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
                    });
                }
                else
                {
                    selectedTimesheetForApprovals.SelectedActionType = ApprovalActionType.Decline;
                    SelectedTimesheetsForApprovals.Add(selectedTimesheetForApprovals);
                    DeclineRejectReasonList();
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        private void EditTimesheet()
        {
            try
            {
                // Reloads the current timesheet in edit mode, outside approval mode.
                SetTimesheetDetailsInitialData(selectedTimesheet, false, true);
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Guards with IsBusy so an overlapping call is dropped, disables the buttons and sends the
        /// request. For action 1 a successful save stores the new ID and reloads the page in edit
        /// mode; other actions only re-enable the buttons.
        /// </summary>
        private void SaveSubmitTimesheet(int action)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
                IsButtonEnabled = false;
                SaveOrSubmitTimesheetRequest(TimesheetDetailData, selectedTimesheet, action, (saveSubmitTimesheetResult) =>
                {
                    // IsBusy is held while the reply is handled and cleared in finally, whatever
                    // the outcome.
                    IsBusy = true;
                    try
                    {
                        if (action == 1)
                        {
                            if (saveSubmitTimesheetResult.ResultSuccess)
                            {
                                // The ID from the reply turns a new timesheet into a saved one
                                // before the reload, so GetTimeshetDetails then fetches it by that
                                // ID.
                                selectedTimesheet.TimesheetID = saveSubmitTimesheetResult.TimesheetID;
                                selectedTimesheet.IsCopyPrevious = false;
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Timesheet") + " " + CultureUtility.GetResxNameByValue("Saved"));
                                //Set the submit caption to Edit, set the editable true
                                SetTimesheetDetailsInitialData(selectedTimesheet, false, true);
                            }
                            else
                            {
                                DialogService.ShowMessage(saveSubmitTimesheetResult);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                    // Restores the buttons after every reply.
                    IsButtonEnabled = true;
                });
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Sends one approve or decline request for the list, with the user's contact ID. callback
        /// receives the reply whether or not it succeeded. IsBusy is cleared afterwards even if the
        /// callback throws.
        /// </summary>
        private void CallApproveDeclineServices(List<ApproveDeclineTimeSheetDetail> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineTimesheetResponse> callback)
        {
            IsBusy = true;
            var approveDeclineTimeSheetRequest = new ApproveOrDeclineTimesheetRequest
            {
                LoggedonUser = UserSession.LoggedonUser,
                ContactID = UserSession.CurrentUserInfo.ContactID,
                ActionTypeID = actionTypeID,
                TimeSheetList = approveDeclineList
            };

            ServiceCaller.CallHostService<ApproveOrDeclineTimesheetRequest, ApproveOrDeclineTimesheetResponse>(approveDeclineTimeSheetRequest, HostServices.GET_APPROVE_OR_DECLINE_TIMESHEET_REQUEST, (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        callback(r);
                    }
                    else
                    {
                        callback(r);
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Shows the result popup and fills it one of two ways. When nothing succeeded and messages
        /// exist, it lists the server messages. Otherwise it lists one line per queued item of the
        /// action type. Each line starts as failed, turns successful when its ID is in
        /// SuccessTimesheet, and a FailedTimesheet match marks it failed and appends the error.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineTimesheetResponse response, string title, bool hasDeclines = false, bool ISApproveMessage = true)
        {
            List<string> timesheetIDandNameWithSymbol = new List<string>();
            List<SuccessFailTimesheet> successTimesheet = new List<SuccessFailTimesheet>();
            List<SuccessFailTimesheet> failedTimesheet = new List<SuccessFailTimesheet>();
            successTimesheet = response.SuccessTimesheet;
            failedTimesheet = response.FailedTimesheet;
            // ISApproveMessage picks which queued items are listed: approve-typed items when true,
            // decline-typed when false.
            var selectedActioTypeList = SelectedTimesheetsForApprovals.Where(item =>
                                                                                item.SelectedActionType == ApprovalActionType.Approve)
                                                                                .ToList();
            if (!ISApproveMessage)
                selectedActioTypeList = SelectedTimesheetsForApprovals.Where(item =>
                                                                                item.SelectedActionType == ApprovalActionType.Decline)
                                                                                .ToList();
            var approvePopup = new TelnotraApprovalPopup(hasDeclines) { HeaderCaption = title };
            // hasDeclines controls both the popup constructor argument and whether the popup gets
            // the decline command.
            if (hasDeclines)
            {
                approvePopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            approvePopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvePopup;

            List<MessageApprove> messageApproveResponse = new List<MessageApprove>();

            // Example: a reply with no successes and two result messages lists those two messages
            // as errors. No per-item lines are built and RefreshPullCount is not called.
            if (successTimesheet.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var message in response.ResultMessages)
                {
                    MessageApprove Single = new MessageApprove
                    {
                        Title = message.Message.ToString(),
                        IsSuccess = false
                    };
                    messageApproveResponse.Add(Single);
                }
                approvePopup.ErrorMessages = messageApproveResponse;
            }
            else
            {
                foreach (var timesheetItem in selectedActioTypeList)
                {
                    MessageApprove singleMessage = new MessageApprove
                    {
                        PkID = timesheetItem.TimeSheetID.ToString(),
                        Title = timesheetItem.TimesheetName.Replace(",", " .. "),
                        IsSuccess = false
                    };

                    // isBackToList becomes true as soon as either list has an entry, even one that
                    // does not match this item, so closing the popup returns to the approval list.
                    foreach (var successTimesheetItem in successTimesheet)
                    {
                        isBackToList = true;
                        // IDs are compared as strings, so TimeSheetID is converted with ToString
                        // before the match.
                        if (successTimesheetItem.TimesheetID == timesheetItem.TimeSheetID.ToString())
                        {
                            singleMessage.IsSuccess = true;
                        }
                    }

                    foreach (var failedTimesheetItem in failedTimesheet)
                    {
                        isBackToList = true;
                        if (failedTimesheetItem.TimesheetID == timesheetItem.TimeSheetID.ToString())
                        {
                            singleMessage.IsSuccess = false;
                            singleMessage.Title += " : " + failedTimesheetItem.ErrorMessage;
                        }
                    }
                    messageApproveResponse.Add(singleMessage);
                }
                approvePopup.SuccessMessages = messageApproveResponse;
                // Called only after per-item results are listed, for the timesheet module.
                RefreshPullCount((int)Module.Timesheets);
            }
        }

        /// <summary>
        /// Builds one DeclineReason per decline-typed queued item, keyed by timesheet ID. It then
        /// shows the decline popup wired to the reason picker, the decline command and close.
        /// Nothing happens when no decline is queued.
        /// </summary>
        private void CallDeclineProcess()
        {
            try
            {
                var selectedActioTypeList = SelectedTimesheetsForApprovals.Where(item =>
                                                                                item.SelectedActionType == ApprovalActionType.Decline)
                                                                                .ToList();
                if (selectedActioTypeList.Any())
                {
                    // DeclineReasons is recreated on every call, so reasons picked before are
                    // dropped.
                    DeclineReasons = new ObservableCollection<DeclineReason>();
                    foreach (var timesheetItem in selectedActioTypeList)
                    {
                        DeclineReasons.Add(new DeclineReason { PkID = timesheetItem.TimeSheetID, Title = timesheetItem.TimesheetName });
                    }
                    IsApprovePopupVisible = true;
                    var approvePopup = new TelnotraDeclinePopup(true)
                    {
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineReasons = DeclineReasons,
                        DeclineProccessCommand = DeclineProcessPopupCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = approvePopup;
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }

        /// <summary>
        /// Loads the client's reject reasons. With at least one reason, the user picks one in the
        /// decline popup; with none, the decline is sent at once.
        /// </summary>
        private void DeclineRejectReasonList()
        {
            try
            {
                IsBusy = true;
                var timeSheetDeclineReasonRequest = new TimesheetDeclineReasonRequest
                {
                    ClientID = UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<TimesheetDeclineReasonRequest, TimesheetDeclineReasonResponse>(timeSheetDeclineReasonRequest, HostServices.GET_TIMESHEET_REJECT_RESON_DROPDOWN_REQUEST,
                   (response) =>
                   {
                       try
                       {
                           if (response.RejectionReasonDropDown.DropDownItemList.Any())
                           {
                               // CancelReasons is rebuilt from copies of the returned items, and
                               // DeclineReasonTappedCommand shows them.
                               CancelReasons = new List<DropDownItem>();
                               foreach (var cancelReasonItem in response.RejectionReasonDropDown.DropDownItemList)
                               {
                                   CancelReasons.Add(new DropDownItem { Name = cancelReasonItem.Name, Value = cancelReasonItem.Value });
                               }
                               CallDeclineProcess();
                           }
                           else
                           {
                               CallDeclineProcessWhenZeroReason();
                           }
                       }
                       catch (Exception e)
                       {
                           LoggerService.LogException(e);
                       }
                       finally
                       {
                           IsBusy = false;
                       }
                   });
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }
        /// <summary>
        /// Declines the queued items without a reason and shows the decline results.
        /// </summary>
        private void CallDeclineProcessWhenZeroReason()
        {
            CallApproveDeclineServices(SelectedTimesheetsForApprovals.ToList(), (int)(ApprovalActionType.Decline), (result) =>
            {
                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
            });
        }

        /// <summary>
        /// Checks sick-time balances before approving. A queued item with tracking and exactly one
        /// customized field takes that field's default as its balance, and a negative balance needs
        /// confirmation. Without low balances it approves straight away.
        /// </summary>
        private async Task PerformApprovals()
        {
            try
            {
                // The second dialog button reads Skip when more than one timesheet was queued at
                // the start, and Cancel otherwise.
                bool multipleTimesheetsInititallySelected = SelectedTimesheetsForApprovals.Count > 1;
                List<ApproveDeclineTimeSheetDetail> LowBalLst = new List<ApproveDeclineTimeSheetDetail>();
                foreach (var ApprovedItem in SelectedTimesheetsForApprovals)
                {
                    if (ApprovedItem.SickTimeAccrualTracking)
                        if (ApprovedItem.SickTimeCustomizedFieldsCollection.Count == 1)
                        {
                            ApprovedItem.SicktimebalanceValue = ApprovedItem.SickTimeCustomizedFieldsCollection[0].DefaultValue;
                            // Example: a default value of "-4" converts to -4.0 and adds the item
                            // to the low-balance list; "0" does not.
                            if (Convert.ToDouble(ApprovedItem.SickTimeCustomizedFieldsCollection[0].DefaultValue) < 0)
                                LowBalLst.Add(ApprovedItem);
                        }
                }
                if ((LowBalLst.Count) > 0)
                {

                    // Each confirmation is awaited in turn. Each Continue answer with a non-empty
                    // queue calls ApproveOrDeclineTimesheet for this page's timesheet.
                    foreach (var ItemLowBal in LowBalLst)
                    {
                        string messageText = CultureUtility.GetResxNameByValue("Approving") + " " + CultureUtility.GetResxNameByValue("Timesheet") + " " + CultureUtility.GetResxNameByValue("For") + " " + ItemLowBal.ResourceName + " " + CultureUtility.GetResxNameByValue("Timesheet_ID") + ":" + ItemLowBal.TimeSheetID.ToString() + ") " +
                            CultureUtility.GetResxNameByValue("availableSickTimeConfirmation1") + ItemLowBal.SicktimebalanceValue + CultureUtility.GetResxNameByValue("Hours") + ". " + CultureUtility.GetResxNameByValue("availableSickTimeConfirmation2");
                        await DialogService.ConfirmDailog(messageText, "", CultureUtility.GetResxNameByValue("Continue"),
                            multipleTimesheetsInititallySelected ? CultureUtility.GetResxNameByValue("Skip") : CultureUtility.GetResxNameByValue("Cancel"),
                            (re) =>
                            {
                                if (re == true)
                                {
                                    if (SelectedTimesheetsForApprovals.Count > 0)
                                    {
                                        ApproveOrDeclineTimesheet((int)ApprovalActionType.Approve);
                                    }
                                    else
                                    {
                                        // Shown when Continue is chosen but the queue is empty.
                                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("No_item_selected"));
                                    }
                                }
                            });
                    }
                }
                else
                { ApproveOrDeclineTimesheet((int)ApprovalActionType.Approve); }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }

        }

        /// <summary>
        /// Fetches copy data for this project and period end. A successful reply replaces
        /// TimesheetDetailData and the page is rebuilt through CreateCopyTimesheet.
        /// </summary>
        private void GetTimesheetCopyDetails()
        {
            IsBusy = true;
            var request = new TimesheetDetailsForCopyTimesheetRequest
            {
                ProjectID = TimesheetDetailData.ProjectID,
                EndDateValue = TimesheetDetailData.EndDt,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<TimesheetDetailsForCopyTimesheetRequest, TimesheetDetailsForCopyTimesheetResponse>(request, HostServices.GET_TIMESHEET_DETAILS_FOR_COPY_TIMESHEET_REQUEST, (response) =>
            {
                try
                {
                    // A failed copy response shows its messages and clears IsBusy.
                    if (response.ResultSuccess)
                    {
                        // The project ID is carried over from the current details before the swap,
                        // because the rebuild and later requests read ProjectID from
                        // TimesheetDetailData.
                        response.ProjectID = TimesheetDetailData.ProjectID;
                        // Clearing enableCloneTimesheet before the rebuild hides the copy button.
                        // IsCopyPrevious stays true until a successful save clears it.
                        enableCloneTimesheet = false;
                        selectedTimesheet.IsCopyPrevious = true;
                        TimesheetDetailData = response;
                        ManagedProject = TimesheetDetailData.ManagedProject;
                        // A copy response without TimesheetCustomFields counts as having none.
                        ShowNODataLabel = TimesheetDetailData.TimesheetCustomFields?.Count() > 0 ? false : true;
                        // Type ID 64 counts as having track codes, as in SetTimesheetDetailsData.
                        TimesheetDetailData.HasTrackCode = response.HasTrackCode || response.TimesheetTypeID == 64;
                        IsBusy = false;

                        // The copy details arrive in full, so the rebuild skips the details fetch
                        // and starts from pay codes.
                        CreateCopyTimesheet(() =>
                        {
                            IsBusy = false;
                        }, null);
                    }
                    else
                    {
                        IsBusy = false;
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            });
        }

        /// <summary>
        /// Resets the page to the summary with every secondary panel hidden. It stores the
        /// timesheet and mode, refreshes permissions, requests details for a saved timesheet and
        /// recreates the tab commands. The constructor, edit, resubmit and both save paths all call
        /// it.
        /// </summary>
        public void SetTimesheetDetailsInitialData(Timesheet timesheet, bool approveTimesheet = false, bool isEditMode = true)
        {
            try
            {
                isApproveTimesheet = approveTimesheet;
                IsButtonEnabled = true;
                selectedTimesheet = timesheet;
                IsSummaryDetailVisible = true;
                SecondaryClicked = false;
                IsManagedProjectVisible = false;
                IsNotesVisible = false;
                IsAdditionalInfoVisible = false;
                IsAdjustmentTrackVisible = false;
                IsEntryDetailVisible = false;
                IsTrackCodesVisible = false;
                IsAttachmentVisible = false;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Timesheet_Details");
                IsEditMode = isEditMode;
                // Managers need the timesheet-edit entry of their custom permission matrix, and a
                // missing matrix counts as no permission. Other users keep the current value.
                if (UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager)
                {
                    isEditTimesheetPermssion = UserSession.CurrentUserInfo.CustomPermissionMatrix?.TimesheetsPermissionMatrix?.TimesheetsEdit == true;
                }
                // A new timesheet with ID 0 requests no details here, and the limited-view flags
                // keep their earlier values.
                if (timesheet.TimesheetID > 0)
                {
                    // Both checks are keyed on the timesheet's requisition type and the timesheet
                    // module.
                    limitedViewTimesheetHideResourceName = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcename", selectedTimesheet.RequisitionTypeID, (int)Module.Timesheets, false);
                    limitedViewTimesheetHideResourceRate = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcerates", selectedTimesheet.RequisitionTypeID, (int)Module.Timesheets, false);
                    GetTimeshetDetails();
                }

                // Shows the summary and hides every secondary panel.
                PrimaryTabCommand = new Command((obj) =>
                {
                    IsSummaryDetailVisible = true;
                    IsManagedProjectVisible = false;
                    IsAttachmentVisible = false;
                    IsNotesVisible = false;
                    IsAdjustmentTrackVisible = false;
                    IsAdditionalInfoVisible = false;
                    IsEntryDetailVisible = false;
                    IsTrackCodesVisible = false;
                    SecondaryClicked = false;
                }, _ => !IsBusy);

                // Reopens the remembered tab, currentTab or else secondaryTab, by TabID. It turns
                // one panel on without turning the others off.
                SecondaryTabCommand = new Command((obj) =>
                {
                    IsSummaryDetailVisible = false;
                    if (currentTab == null)
                    {
                        currentTab = secondaryTab;
                    }
                    if (currentTab != null && currentTab.TabID > 0)
                    {
                        switch (currentTab.TabID)
                        {
                            case 1:
                                IsEntryDetailVisible = true;
                                break;
                            case 2:
                                IsNotesVisible = true;
                                LoadNotesHistory();
                                break;
                            case 3:
                                IsAdjustmentTrackVisible = true;
                                // For an unsaved timesheet the adjustment panel flag is set, but
                                // no view model is created and SecondaryClicked is left unchanged.
                                if (!currentTimesheetId)
                                {
                                    IsMoreInfoPopupVisible = false;
                                    return;
                                }
                                AdjustmentTrackViewModel = new AdjustmentTrackPageViewModel(selectedTimesheet.TimesheetID, selectedTimesheet.ProjectID, "T");
                                break;
                            case 4:
                                IsTrackCodesVisible = true;
                                TrackCodeViewModel = new TrackCodePageViewModel(selectedTimesheet.ProjectID, TimesheetDetailData.HasAssignTrackcodePermission, TimesheetDetailData.HasAddTrackcodePermission && IsEditMode, IsEditMode);
                                TrackCodeViewModel.ModuleType = Module.Timesheets;
                                break;
                            case 5:
                                // Attachments need a saved timesheet. Otherwise the popup closes
                                // and an alert tells the user to save first.
                                if (!currentTimesheetId)
                                {
                                    IsMoreInfoPopupVisible = false;
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("add_attachment_first_save_timesheet"), "Alert");
                                    return;
                                }
                                IsAttachmentVisible = true;
                                // The attachment view model is read-only outside edit mode. Adding
                                // is allowed only when the timesheet is editable and the
                                // add-and-save permission holds. Delete follows the server flag.
                                AttachmentsVM = new AttachmentsPageViewModel(selectedTimesheet.TimesheetID, (int)Module.Timesheets, !IsEditMode, TimesheetDetailData.IsGDPRRemoved,
                                    TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.DeleteAttachmentVisibility,
                                    false, IsEditMode && isEditable && canAddAndSave.Value, 0, 0);
                                break;
                            case 6:
                                IsAdditionalInfoVisible = true;
                                // Copies custom fields into the shared UDF view model. The footer
                                // buttons follow whether the editor or the read-only list is
                                // shown.
                                CustomFieldsVM.CustomFields = TimesheetDetailData.TimesheetCustomFields.ToObservableCollection();
                                CustomFieldsVM.IsVisibleNoRecords = TimesheetDetailData.TimesheetCustomFields.Count == 0;
                                IsFooterContentButtonsVisible = CustomFieldsVM.IsUdfEditVisible;
                                break;
                            case 7:
                                IsManagedProjectVisible = true;
                                break;
                        }
                        SecondaryClicked = true;
                    }
                }, _ => !IsBusy);

                MoreTabsOpenCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = true;
                }, _ => !IsBusy);

                MoreTabsCloseCommand = new Command((obj) =>
                {
                    IsMoreInfoPopupVisible = false;
                }, _ => !IsBusy);

                // A tap on the tab that is already current does nothing except close the popup.
                // Any other tab hides all secondary panels, opens the chosen one and is remembered
                // as currentTab. The popup closes on every path.
                NavigateToMoreInfoPageCommand = new Command<MoreInfoTab>((moreInfoTab) =>
                {
                    if (currentTab == null || moreInfoTab.TabID != currentTab.TabID)
                    {
                        IsAttachmentVisible = false;
                        IsManagedProjectVisible = false;
                        IsNotesVisible = false;
                        IsTrackCodesVisible = false;
                        IsAdjustmentTrackVisible = false;
                        IsAdditionalInfoVisible = false;
                        IsEntryDetailVisible = false;
                        switch (moreInfoTab.TabID)
                        {
                            case 1:
                                IsEntryDetailVisible = true;
                                break;
                            case 2:
                                IsNotesVisible = true;
                                LoadNotesHistory();
                                break;
                            case 3:
                                // Unsaved timesheets cannot open adjustment track, and the tab is
                                // not remembered.
                                if (!currentTimesheetId)
                                {
                                    IsMoreInfoPopupVisible = false;
                                    return;
                                }
                                IsAdjustmentTrackVisible = true;
                                AdjustmentTrackViewModel = new AdjustmentTrackPageViewModel(selectedTimesheet.TimesheetID, selectedTimesheet.ProjectID, "T");
                                break;
                            case 4:
                                IsTrackCodesVisible = true;
                                // Unlike SecondaryTabCommand, this path takes the project ID from
                                // TimesheetDetailData instead of selectedTimesheet.
                                TrackCodeViewModel = new TrackCodePageViewModel(TimesheetDetailData.ProjectID, TimesheetDetailData.HasAssignTrackcodePermission, TimesheetDetailData.HasAddTrackcodePermission && IsEditMode, IsEditMode);
                                TrackCodeViewModel.ModuleType = Module.Timesheets;
                                break;
                            case 5:
                                if (!currentTimesheetId)
                                {
                                    IsMoreInfoPopupVisible = false;
                                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("add_attachment_first_save_timesheet"), "Alert");
                                    return;
                                }
                                currentTab = moreInfoTab;
                                SecondaryCaption = moreInfoTab.TabCaption;
                                SecondaryClicked = true;
                                IsAttachmentVisible = true;
                                AttachmentsVM = new AttachmentsPageViewModel(selectedTimesheet.TimesheetID, (int)Module.Timesheets, !IsEditMode, TimesheetDetailData.IsGDPRRemoved,
                                    TimesheetDetailData.TimesheetControlProperties != null && TimesheetDetailData.TimesheetControlProperties.DeleteAttachmentVisibility,
                                    false, IsEditMode && isEditable && canAddAndSave.Value, 0, 0);
                                break;
                            case 6:
                                IsAdditionalInfoVisible = true;
                                CustomFieldsVM.CustomFields = TimesheetDetailData.TimesheetCustomFields.ToObservableCollection();
                                CustomFieldsVM.IsVisibleNoRecords = TimesheetDetailData.TimesheetCustomFields.Count == 0;
                                IsFooterContentButtonsVisible = CustomFieldsVM.IsUdfEditVisible;
                                break;
                            case 7:
                                IsManagedProjectVisible = true;
                                break;
                            // An unknown tab ID shows the summary while still being recorded as
                            // the current tab.
                            default:
                                IsSummaryDetailVisible = true;
                                break;
                        }
                        // Recording the tab here lets SecondaryTabCommand reopen it and
                        // LoadMoreInfoData keep it after a reload.
                        currentTab = moreInfoTab;
                        SecondaryCaption = moreInfoTab.TabCaption;
                        SecondaryClicked = true;
                    }
                    IsMoreInfoPopupVisible = false;
                }, _ => !IsBusy);
            }
            catch (Exception e)
            {
                LoggerService.LogException(e);
            }
        }
        #endregion
    }
}
