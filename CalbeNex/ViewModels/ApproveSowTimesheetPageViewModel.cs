/*
 * Drives the manager's approval list for statement-of-work timesheets. It pages results from the
 * host service, lets the user stage an Approve or Decline action per row or for all loaded rows,
 * then submits the staged actions and shows per-timesheet outcomes. Loaded rows build up in
 * TempTimeSheetList, and the bound TimesheetList is rebuilt from it after each page. Staged
 * actions live in SelectedTimesheetsForApprovals until they are submitted or the popup is closed.
 * When approvals and declines are mixed, approvals go first, and the result popup then offers the
 * decline step, which fetches reasons, collects them through a selection page and submits action
 * type 2.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.Windows.Input;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// The inherited flags IsBusy, IsFromFilter, IsReloadRequired, IsAllSelected, RecordCount and
    /// ItemTreshold gate paging and popups. Every command here checks or resets at least one of
    /// them.
    /// </summary>
    public class ApproveSowTimesheetPageViewModel : BaseApproveListViewModel
    {
        #region Private Members
        /// <summary>
        /// Set when the page is opened for a single timesheet. The first load then restricts the
        /// search to that id and clears the flag.
        /// </summary>
        private bool _isFromPush;

        private bool _isDeclineButtonEnable;

        private FilterApproveSowTimesheetPageViewModel _filterApproveSowTimesheetPageVM;

        /// <summary>
        /// Row whose action popup was opened from SetDecisionCommand; single-row staging uses it as
        /// the target.
        /// </summary>
        private SOWTimesheetList _selectedTimesheet;

        /// <summary>
        /// TimesheetList is what the view binds to. _tempTimesheetList holds every row loaded so
        /// far without duplicates, and TimesheetList is rebuilt from it after each page.
        /// </summary>
        private ObservableCollection<SOWTimesheetList> _TimesheetList;
        private ObservableCollection<SOWTimesheetList> _tempTimesheetList;

        /// <summary>
        /// Pending decisions: one entry per timesheet, each carrying the action chosen for it.
        /// Submission splits this list by action type.
        /// </summary>
        private ObservableCollection<ManagerApprovalSOWTimesheet> _selectedTimesheetsForApprovals;

        private bool _isApproveActionVisible;

        private bool _isDeclineActionVisible;

        private Command _searchCommand;

        private ICommand _resetCommand;

        private ICommand _applyCommand;

        private ICommand _detailPageCommand;

        private ICommand _applyActionDecisionCommand;

        private ICommand _openActionPopupCommand;

        private ICommand _applyActionCommand;

        private ICommand _setDecisionCommand;

        private ICommand _openDeclinePopupCommand;

        private ICommand _closeActionPopupCommand;

        private ICommand _declineTimesheetCommand;

        private ICommand _declineReasonTappedCommand;

        /// <summary>
        /// Reason entry currently being edited on the selection page. SelectedItemCommand writes
        /// the chosen reason into this object.
        /// </summary>
        private DeclineReason _selectedDeclineItem;

        private ICommand _selectedItemCommand;

        #endregion
        #region Constructor
        /// <summary>
        /// Reading FilterApproveSowTimesheetPageVM here creates the filter model, so a
        /// push-supplied id is in place before the first LoadApproveTimesheet builds its request.
        /// </summary>
        public ApproveSowTimesheetPageViewModel(bool isFromPush = false, int timesheetId = 0)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_SOW_TIMESHEET", false);
                IsFromPush = isFromPush;
                if (isFromPush)
                {
                    // Seeds the filter text, which LoadApproveTimesheet parses back into an
                    // integer for the request's TimesheetID.
                    FilterApproveSowTimesheetPageVM.TimesheetID = timesheetId.ToString();
                }
                LoadApproveTimesheet();
                // Fired as the list nears its end, it requests the next page with isFromLoadMore
                // set, so ItemTreshold is not reset to 1. It cannot run while a load is in flight.
                ItemTresholdReachedCommand = new Command((obj) => { LoadApproveTimesheet(true); }, (_) => !IsBusy);

                // The detail section is shown only when the user has a permission matrix and that
                // matrix allows timesheets.
                IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null &&
                                         App.UserSession.CurrentUserInfo.CustomPermissionMatrix.TimesheetAllowed;
              
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
        #region Properties
        /// <summary>
        /// Plain field access with no change notification; only LoadApproveTimesheet reads it.
        /// </summary>
        public bool IsFromPush
        {
            get { return _isFromPush; }
            set { _isFromPush = value; }
        }
        public bool IsDeclineButtonEnable
        {

            get
            {
                return this._isDeclineButtonEnable;
            }
            set
            {


                SetProperty<bool>(ref _isDeclineButtonEnable, value);
            }
        }

        public FilterApproveSowTimesheetPageViewModel FilterApproveSowTimesheetPageVM
        {
            // Created on first access and kept for the life of this view model. The setter ignores
            // null, so this getter never returns null.
            get { return _filterApproveSowTimesheetPageVM ?? (_filterApproveSowTimesheetPageVM = new FilterApproveSowTimesheetPageViewModel()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _filterApproveSowTimesheetPageVM, value);
                }
            }
        }

        public SOWTimesheetList SelectedTimesheet
        {
            get { return _selectedTimesheet; }
            // Null assignments are ignored, so the previously selected row stays in place.
            set { if (value != null) SetProperty(ref _selectedTimesheet, value); }
        }

        public ObservableCollection<SOWTimesheetList> TimesheetList
        {
            get { return this._TimesheetList ?? (this._TimesheetList = new ObservableCollection<SOWTimesheetList>()); }
            set
            {
                if (value != null)
                    SetProperty(ref _TimesheetList, value);
            }
        }
        /// <summary>
        /// Accumulator of all rows loaded since the last filter reset; the duplicate check in
        /// LoadApproveTimesheet runs against this list.
        /// </summary>
        public ObservableCollection<SOWTimesheetList> TempTimeSheetList
        {
            get { return this._tempTimesheetList ?? (this._tempTimesheetList = new ObservableCollection<SOWTimesheetList>()); }
            set
            {
                if (value != null)
                    SetProperty(ref _tempTimesheetList, value);
            }
        }
        
        /// <summary>
        /// Created empty on first read. The setter accepts null, but the getter then replaces it
        /// with a new empty collection on the next read.
        /// </summary>
        public ObservableCollection<ManagerApprovalSOWTimesheet> SelectedTimesheetsForApprovals
        {
            get { return this._selectedTimesheetsForApprovals ?? (this._selectedTimesheetsForApprovals = new ObservableCollection<ManagerApprovalSOWTimesheet>()); }
            set
            {
                SetProperty(ref _selectedTimesheetsForApprovals, value);
            }
        }

        public bool IsApproveActionVisible
        {
            get { return _isApproveActionVisible; }
            set { SetProperty(ref _isApproveActionVisible, value); }
        }

        public bool IsDeclineActionVisible
        {
            get { return _isDeclineActionVisible; }
            set { SetProperty(ref _isDeclineActionVisible, value); }
        }

        /// <summary>
        /// Opens the filter page with the shared filter model, so edits made there are read
        /// directly by LoadApproveTimesheet.
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return this._searchCommand ??
                       (this._searchCommand = new Command(() =>
                       {
                           try
                           {
                               AppNavigationService.NavigateTo(this, this.FilterApproveSowTimesheetPageVM);
                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       }));
            }
            set
            {
                this._searchCommand = value;
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                return this._resetCommand ?? (this._resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // Swaps in a blank filter without reloading; the list changes only on the
                        // next ApplyCommand.
                        FilterApproveSowTimesheetPageVM = new FilterApproveSowTimesheetPageViewModel();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));

            }
            set
            {
                this._resetCommand = value;
            }
        }

        public ICommand ApplyCommand
        {
            get
            {
                return this._applyCommand ?? (this._applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string error = string.Empty;
                        // Both date bounds or both unit bounds are checked only when each side of
                        // the pair is filled; on failure the validator's message is shown and
                        // nothing reloads.
                        if (CheckValidation(out error))
                        {
                            IsFromFilter = true;
                            // Emptying the list stops the "everything already loaded" early return
                            // in LoadApproveTimesheet from firing. IsFromFilter makes the load
                            // restart at offset 0.
                            TimesheetList = new ObservableCollection<SOWTimesheetList>();
                            LoadApproveTimesheet();

                            // Returns from the filter page while the request is still in flight;
                            // results arrive through the service callback.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(error, string.Empty);
                        }

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => !IsBusy));
            }
            set
            {
                this._applyCommand = value;
            }
        }
        /// <summary>
        /// Sends one row straight to the detail page as a one-entry approval list, replacing any
        /// bulk selection already staged here.
        /// </summary>
        public ICommand DetailPageCommand
        {
            get
            {
                return this._detailPageCommand ??
                       (this._detailPageCommand = new Command<SOWTimesheetList>((item) =>
                       {
                           try
                           {
                               if (item != null)
                               {
                                   SelectedTimesheetsForApprovals = new ObservableCollection<ManagerApprovalSOWTimesheet>();
                                   // ApprovalStepID and TimesheetEndingDate are nullable. Reading
                                   // Value on a null one throws InvalidOperationException, which
                                   // the catch below logs, and no navigation happens. The display
                                   // text has the form "id(resource,endingDate )".
                                   var selectedTimesheet = new ManagerApprovalSOWTimesheet()
                                   {
                                       TimesheetID = item.TimesheetID,
                                       OrgLevelID = item.OrgLevelID,
                                       ApprovalStepID = item.ApprovalStepID.Value,
                                       ResourceName = item.Resource,
                                       TimesheetEndingDate = item.TimesheetEndingDate.Value,
                                       TimesheetDispaly = item.TimesheetID + "(" + item.Resource + "," + item.TimesheetEndingDate +" )"
                                   };
                                   SelectedTimesheetsForApprovals.Add(selectedTimesheet);
                                   // The detail view model receives the same collection instance,
                                   // so changes it makes to SelectedTimesheetsForApprovals show up
                                   // here as well.
                                   AppNavigationService.NavigateTo(new SowTimesheetDetailPageViewModel(item) {SelectedTimesheetsForApprovals = this.SelectedTimesheetsForApprovals });
                               }

                           }
                           catch (Exception ex)
                           {
                               LoggerService.LogException(ex);
                           }
                       }, (_) => !IsBusy));
            }
            set
            {
                this._detailPageCommand = value;
            }
        }

        public ICommand ApplyActionDecisionCommand
        {
            get
            {
                // Runs StartApproveDeclineProcess, which submits whatever is staged; the command
                // has no busy guard.
                return this._applyActionDecisionCommand ?? (this._applyActionDecisionCommand = new Command(StartApproveDeclineProcess));
            }
            set
            {
                this._applyActionDecisionCommand = value;
            }
        }

        public ICommand OpenActionPopupCommand
        {
            get
            {
                return this._openActionPopupCommand ?? (this._openActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        // Marks the coming choice as applying to every loaded row;
                        // SelectTimesheetToPerformAction reads this flag to pick its bulk branch.
                        IsAllSelected = true;
                        SelectedTimesheet = null;
                        IsActionPopupVisible = true;
                        ShowActionPopup();
                    }
                    catch (Exception ex)
                    {
                        IsActionPopupVisible = false;
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                this._openActionPopupCommand = value;
            }
        }

        public ICommand ApplyActionCommand
        {
            get
            {
                return this._applyActionCommand ?? (this._applyActionCommand = new Command<ApprovalActionType>((selectedActionType) =>
                {
                    try
                    {
                        // The popup is hidden before staging, so it is closed even when staging
                        // throws.
                        IsActionPopupVisible = false;
                        SelectTimesheetToPerformAction(selectedActionType);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));

            }
            set
            {
                this._applyActionCommand = value;
            }
        }

        public ICommand SetDecisionCommand
        {
            get
            {
                return this._setDecisionCommand ?? (this._setDecisionCommand = new Command<SOWTimesheetList>((selectedTimesheet) =>
                {
                    // Row-level entry point: clears the bulk flag so the chosen action applies
                    // only to this row.
                    IsAllSelected = false;
                    SelectedTimesheet = selectedTimesheet;
                    IsActionPopupVisible = true;
                    ShowActionPopup();
                }, (_) => !IsBusy));
            }
            set
            {
                this._setDecisionCommand = value;
            }
        }

        /// <summary>
        /// Used as the decline continuation in the approval-result popup; it starts by fetching
        /// decline reasons.
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return this._openDeclinePopupCommand ?? (this._openDeclinePopupCommand = new Command((obj) =>
                {
                    try
                    {
                        DeclineRejectReasonList();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                this._openDeclinePopupCommand = value;
            }
        }

        /// <summary>
        /// Ends an approve or decline round: hides all popups, drops every staged decision and
        /// clears each row's action icon.
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return this._closeActionPopupCommand ?? (this._closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        IsApprovePopupVisible = false;
                        IsActionPopupVisible = false;
                        IsVisibleApplyDecision = false;
                        SelectedTimesheetsForApprovals.Clear();
                        // Select is lazy, so the icon reset relies on ToObservableCollection
                        // enumerating the sequence; the returned collection is thrown away.
                        TimesheetList.Select(c => { c.SelectedImageSource = ApprovalActionType.None; return c; }).ToObservableCollection(); 
                        // IsReloadRequired is set by CallApprovePopup once the service has
                        // answered. Setting IsFromFilter makes the reload clear the lists and
                        // start again from offset 0.
                        if (IsReloadRequired)
                        {
                            IsFromFilter = true;
                            this.LoadApproveTimesheet();
                        }
                        // Replaces the popover content with an empty view so the previous popup
                        // control is no longer shown.
                        ApprovePopOverConentview.Content = new ContentView();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                this._closeActionPopupCommand = value;
            }
        }

        public ICommand DeclineTimesheetCommand
        {
            get
            {
                return this._declineTimesheetCommand ?? (this._declineTimesheetCommand = new Command((obj) =>
                {
                    try
                    {
                        //selected timesheet results
                        List<ManagerApprovalSOWTimesheet> selectedTimesheetList = this.SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

                        // Matches reason rows to staged declines by id, because CallDeclineProcess
                        // created one DeclineReason per declined timesheet with PkID set to its
                        // TimesheetID. A timesheet with no matching reason row is sent without a
                        // reason.
                        foreach (var declineitem in this.DeclineReasons)
                        {
                            foreach (var item in selectedTimesheetList)
                            {
                                // Copies ReasonID and Note from the reason row; a reason chosen on
                                // the selection page arrives through ReasonID.
                                if (item.TimesheetID == declineitem.PkID)
                                {
                                    item.ReasonsID = declineitem.ReasonID;
                                    item.ReasonText = declineitem.Note;                                    
                                }
                            }
                        }
                        // Action type 2 is the decline call, as in
                        // CallDeclineProcessWhenZeroReason. The popup is built with no decline
                        // continuation and reports only the Decline entries.
                        this.CallApproveDeclineServices(selectedTimesheetList, 2, (result) =>
                        {
                            IsBusy = false;
                            CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline", false), false, false);
                        });

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                this._declineTimesheetCommand = value;
            }
        }

        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return this._declineReasonTappedCommand ?? (this._declineReasonTappedCommand = new Command<object>((selectedDeclineItem) =>
                {
                    try
                    {
                        // A tapped item that is not a DeclineReason casts to null, which the
                        // setter ignores, so the previous item stays selected.
                        SelectedDeclineItem = selectedDeclineItem as DeclineReason;
                        // CancelReasons was filled by DeclineRejectReasonList before the decline
                        // popup was shown; the selection page lists those options.
                        SelectionList = CancelReasons.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue("Decline_Reason", false);
                        // The selection page is bound to this view model, so its chosen item comes
                        // back through SelectedItem and SelectedItemCommand.
                        AppNavigationService.NavigateTo<ApproveSowTimesheetPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                this._declineReasonTappedCommand = value;
            }
        }



        public DeclineReason SelectedDeclineItem
        {
            // Created blank on first read, so SelectedItemCommand can always write into it.
            get { return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason()); }
            set
            {
                if (value != null)
                    SetProperty(ref _selectedDeclineItem, value);
            }
        }

        /// <summary>
        /// Runs when the user picks an option on the selection page. It writes that option into the
        /// reason row being edited, then returns to the decline popup.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // SelectedItem is set by the selection page; a value that is not a
                        // DropDownItem casts to null.
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        // Value is converted with Convert.ToInt32. A value that cannot be
                        // converted throws, the catch logs it, and the page stays open.
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }                   
                },(_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        #endregion


        #region Methods
        /// <summary>
        /// Loads one page of 10 rows, or restarts at offset 0 when IsFromFilter is set. Example:
        /// RecordCount 23 with 20 rows loaded sends Offset 20. That page brings 3 rows, reaching
        /// 23, so the next call takes the early return and sets ItemTreshold to -1.
        /// </summary>
        public void LoadApproveTimesheet(bool isFromLoadMore = false)
        {
            try
            {
                // A call made while busy is simply dropped. A pending IsFromFilter stays set, so
                // the next successful call still performs the filtered restart.
                if (IsBusy)
                    return;
                IsBusy = true;
                // All rows are loaded and no reload is pending, so paging stops; ItemTreshold -1
                // is the value used whenever there is nothing more to page in.
                if (TimesheetList.Any() && TimesheetList.Count == RecordCount && !IsReloadRequired)
                {
                    IsBusy = false;
                    ItemTreshold = -1;                    
                    return;
                }
                // Reaching the else branch (for example, the list full but IsReloadRequired set
                // without IsFromFilter) only releases IsBusy without calling the service.
                if (TimesheetList.Count <= 0 || TimesheetList.Count < RecordCount || IsFromFilter)
                {
                    // A fresh or filtered load resets the threshold to 1, since earlier pages may
                    // have set it to -1.
                    if (!isFromLoadMore)
                        ItemTreshold = 1;
                    SearchSOWTimesheetApprovalListRequest searchTimesheetApprovalListRequest = new SearchSOWTimesheetApprovalListRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10,
                        Offset = IsFromFilter ? 0 : TimesheetList.Count,
                        ContactID = App.UserSession.LoggedonUser.UserID
                    };

                    // A filtered restart drops staged decisions and both row lists before the
                    // request goes out, so rows from the old filter cannot mix with the new
                    // results.
                    if (IsFromFilter)
                    {
                        this.SelectedTimesheetsForApprovals.Clear();
                        IsFromFilter = false;
                        TempTimeSheetList = new ObservableCollection<SOWTimesheetList>();
                        TimesheetList = new ObservableCollection<SOWTimesheetList>();
                        IsReloadRequired = false;
                    }

                    // An id that converts to 0 is treated as invalid: a localized message is shown
                    // with the field name substituted, and the load stops.
                    if (!String.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.TimesheetID))
                    {
                        int id = FilterApproveSowTimesheetPageVM.TimesheetID.ConvertToInteger();
                        if (id == 0)
                        {
                            this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY", false).Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Timesheet_ID", false)), "Alert");
                            IsBusy = false;
                            return;
                        }
                        searchTimesheetApprovalListRequest.TimesheetID = id;
                    }

                    if (!String.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.EngagementID))
                    {
                        int id = FilterApproveSowTimesheetPageVM.EngagementID.ConvertToInteger();
                        if (id == 0)
                        {
                            this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY", false).Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Engagement_ID", false)), "Alert");
                            IsBusy = false;
                            return;
                        }
                        searchTimesheetApprovalListRequest.EngagementID = id;
                    }


                    // An empty date bound is sent as DateTime.MinValue, and this applies to both
                    // Min and Max.
                    if (FilterApproveSowTimesheetPageVM.MinTimesheetEndingDate != null && !string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MinTimesheetEndingDate))
                    {
                        searchTimesheetApprovalListRequest.MinTimesheetEndingDate = (CultureUtility.GetDateValueInEnglish(FilterApproveSowTimesheetPageVM.MinTimesheetEndingDate));
                    }
                    else
                    {
                        searchTimesheetApprovalListRequest.MinTimesheetEndingDate = DateTime.MinValue;
                    }
                    if (FilterApproveSowTimesheetPageVM.MaxTimesheetEndingDate != null && !string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MaxTimesheetEndingDate))
                    {
                        searchTimesheetApprovalListRequest.MaxTimesheetEndingDate = (CultureUtility.GetDateValueInEnglish(FilterApproveSowTimesheetPageVM.MaxTimesheetEndingDate));
                    }
                    else
                    {
                        searchTimesheetApprovalListRequest.MaxTimesheetEndingDate = DateTime.MinValue;
                    }

                    // Billable-unit bounds are passed as text and left unset when empty.
                    if (!string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MinTotalBillableUnits))
                    {
                        searchTimesheetApprovalListRequest.MinTotalBillableUnits = (FilterApproveSowTimesheetPageVM.MinTotalBillableUnits);
                    }

                    if (!string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MaxTotalBillableUnits))
                    {
                        searchTimesheetApprovalListRequest.MaxTotalBillableUnits = (FilterApproveSowTimesheetPageVM.MaxTotalBillableUnits);
                    }

                    searchTimesheetApprovalListRequest.ResourceName = FilterApproveSowTimesheetPageVM.ResourceName;
                    searchTimesheetApprovalListRequest.ResourceCode = FilterApproveSowTimesheetPageVM.ResourceCode;
                    searchTimesheetApprovalListRequest.EngagementName = FilterApproveSowTimesheetPageVM.EngagementName;
                    searchTimesheetApprovalListRequest.EngagementBusinessUnit = FilterApproveSowTimesheetPageVM.EngagementBusinessUnit;
                    searchTimesheetApprovalListRequest.Division = FilterApproveSowTimesheetPageVM.DivisionName;
                    searchTimesheetApprovalListRequest.SortColumnName = FilterApproveSowTimesheetPageVM.SortBy;
                    searchTimesheetApprovalListRequest.IsSortInAscendingOrder = FilterApproveSowTimesheetPageVM.IsSortInAscendingOrder;
                    // Repeats the timesheet-id parse for the push case, then clears IsFromPush so
                    // that only the first load takes this branch.
                    if (IsFromPush)
                    {
                        if (!String.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.TimesheetID))
                        {
                            int ID = FilterApproveSowTimesheetPageVM.TimesheetID.ConvertToInteger();

                            if (ID == 0)
                            {
                                this.DialogService.InfoDailog(CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY", false).Replace("##FIELDNAME", CultureUtility.GetResxNameByValue("Timesheet_ID", false)), "Alert");
                                IsBusy = false;
                                return;
                            }
                            searchTimesheetApprovalListRequest.TimesheetID = ID;
                        }
                        IsFromPush = false;
                    }
                    // IsBusy stays true until this callback finishes; the finally block below
                    // releases it.
                    ServiceCaller.CallHostService<SearchSOWTimesheetApprovalListRequest, SOWTimesheetListResonse>(searchTimesheetApprovalListRequest, "SearchSOWTimesheetApprovalListRequest",
                        (timesheetResponse) =>
                        {
                            try
                            {
                                if (timesheetResponse.ResultSuccess)
                                {
                                    // RecordCount is the server's total for the filter, which the
                                    // paging checks above compare with the number of loaded rows.
                                    RecordCount = timesheetResponse.RecordCount;
                                    IsVisibleNoRecords = (RecordCount == 0);
                                    // An empty page stops further paging but keeps the rows
                                    // already loaded.
                                    if (timesheetResponse.SOWTimesheets.Count == 0)
                                    {
                                        ItemTreshold = -1;
                                    }
                                    else
                                    {
                                        foreach (var timesheet in timesheetResponse.SOWTimesheets)
                                        {
                                            // Rows already present by TimesheetID are skipped, so
                                            // a page that overlaps a previous one adds no
                                            // duplicates.
                                            if (!TempTimeSheetList.Any(p => p.TimesheetID == timesheet.TimesheetID))
                                            {
                                                TempTimeSheetList.Add(timesheet);
                                            }
                                        }
                                        // Replacing the bound collection, rather than adding to
                                        // it, makes the view pick up the whole list in one change.
                                        TimesheetList =  TempTimeSheetList.ToObservableCollection();
                                    }
                                }
                                else
                                {
                                    DialogService.ShowMessage(timesheetResponse);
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
                    // Nothing to request, so the busy flag set above must be released here.
                    IsBusy = false;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns false with the validator's message for the first pair that fails, dates before
        /// units. Pairs with a missing side are not checked.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            bool check = true;
            error = string.Empty;
            // The third argument tells the validator that the pair holds dates rather than
            // numbers.
            if (!string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MinTimesheetEndingDate) && !string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MaxTimesheetEndingDate))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterApproveSowTimesheetPageVM.MinTimesheetEndingDate, FilterApproveSowTimesheetPageVM.MaxTimesheetEndingDate, true, out error))
                {
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MinTotalBillableUnits) && !string.IsNullOrEmpty(FilterApproveSowTimesheetPageVM.MaxTotalBillableUnits))
            {
                if (!EntryTextValidation.ValidateMaxMin(FilterApproveSowTimesheetPageVM.MinTotalBillableUnits, FilterApproveSowTimesheetPageVM.MaxTotalBillableUnits, false, out error))
                {
                    return false;
                }
            } 
           
            return check;
        }
        /// <summary>
        /// A row-level open always builds a new popup. A bulk open reuses the existing popup
        /// content if there is one. Either way the popup's IsAllSelected is bound by name against
        /// its binding context.
        /// </summary>
        private void ShowActionPopup()
        {
            if (this.SelectedTimesheet != null)
            {
                TelnotraActionSelectionPopup popUp = new TelnotraActionSelectionPopup()
                {
                    ApplyActionCommand = this.ApplyActionCommand
                };
                popUp.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected", BindingMode.Default));
                ActionSelectionPopupContent = new ContentView()
                {
                    Content = popUp,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
            else if (this.ActionSelectionPopupContent == null)
            {
                TelnotraActionSelectionPopup popUp = new TelnotraActionSelectionPopup();
                popUp.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding("IsAllSelected", BindingMode.Default));
                popUp.ApplyActionCommand = this.ApplyActionCommand;
                ActionSelectionPopupContent = new ContentView()
                {
                    Content = popUp,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
        }

        /// <summary>
        /// Example: three loaded rows staged as Approve in bulk, then row two set to Decline,
        /// leaves three entries: two Approve and one Decline. Choosing None for a row removes its
        /// entry.
        /// </summary>
        private void SelectTimesheetToPerformAction(ApprovalActionType actionType)
        {
            if (!IsAllSelected)
            {
                // The icon change relies on ToObservableCollection enumerating this lazy Select;
                // the returned collection is discarded.
                this.TimesheetList.Where(x => x.TimesheetID == this.SelectedTimesheet.TimesheetID).Select(c => { c.SelectedImageSource = actionType; return c; }).ToObservableCollection();
                // At most one staged entry per timesheet is kept, so an existing entry is updated
                // rather than added again.
                var selectedTimesheet = SelectedTimesheetsForApprovals.Where(x => x.TimesheetID == this.SelectedTimesheet.TimesheetID).FirstOrDefault();
                if (actionType != ApprovalActionType.None)
                {
                    if (selectedTimesheet == null)
                    {
                        ManagerApprovalSOWTimesheet newTimesheetapproval = new ManagerApprovalSOWTimesheet()
                        {
                            TimesheetID = this.SelectedTimesheet.TimesheetID,
                            SelectedActionType = actionType,
                            OrgLevelID = this.SelectedTimesheet.OrgLevelID,
                            ApprovalStepID = this.SelectedTimesheet.ApprovalStepID.Value,
                            ResourceName = this.SelectedTimesheet.Resource,
                            TimesheetEndingDate = this.SelectedTimesheet.TimesheetEndingDate.Value,
                            TimesheetDispaly = this.SelectedTimesheet.TimesheetID + "(" + this.SelectedTimesheet.Resource + "," + this.SelectedTimesheet.TimesheetEndingDate + " )"
                        };

                        SelectedTimesheetsForApprovals.Add(newTimesheetapproval);
                    }
                    else
                    {
                        selectedTimesheet.SelectedActionType = actionType;
                    }
                }
                else
                {
                    if (selectedTimesheet != null)
                    {
                        SelectedTimesheetsForApprovals.Remove(selectedTimesheet);
                    }
                    selectedTimesheet = null;
                }
            }
            else
            {
                // Bulk staging covers only the rows loaded so far, not RecordCount. Clearing first
                // means choosing None in bulk leaves nothing staged.
                TimesheetList.Select(c => { c.SelectedImageSource = actionType; return c; }).ToObservableCollection();
                SelectedTimesheetsForApprovals.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    foreach (var item in this.TimesheetList)
                    {
                        SelectedTimesheetsForApprovals.Add(new ManagerApprovalSOWTimesheet()
                        {
                            TimesheetID = item.TimesheetID,
                            SelectedActionType = actionType,
                            OrgLevelID = item.OrgLevelID,
                            ApprovalStepID = item.ApprovalStepID.Value,
                            ResourceName = item.Resource,
                            TimesheetEndingDate = item.TimesheetEndingDate.Value,
                            TimesheetDispaly = item.TimesheetID + "(" + item.Resource + "," + item.TimesheetEndingDate + " )"
                        });
                    }
                }
                // The bulk flag is cleared after one use, so the next choice applies to a single
                // row unless the bulk popup is opened again.
                IsAllSelected = false;
            }
            IsVisibleApplyDecision = SelectedTimesheetsForApprovals.Any(); // Enables or disables apply button

        }

        /// <summary>
        /// Submits only when something is staged; IsFromDetail is cleared to mark the list page as
        /// the source.
        /// </summary>
        private void StartApproveDeclineProcess()
        {
            IsAllSelected = false;
            if (this.SelectedTimesheetsForApprovals != null && this.SelectedTimesheetsForApprovals.Any())
            {
                IsFromDetail = false;
                this.CallApproveDeclienMethod();
            }
        }
        private void CallApproveDeclienMethod()
        {
            IsBusy = true;
            if (this.SelectedTimesheetsForApprovals != null && SelectedTimesheetsForApprovals.Count > 0)
            {
                List<ManagerApprovalSOWTimesheet> selectedApproveList = this.SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                List<ManagerApprovalSOWTimesheet> selectedDeclineList = this.SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();


                // With mixed decisions, approvals are submitted first. The result popup then
                // receives hasDeclines, so it shows the decline continuation for the remaining
                // rows.
                if (selectedApproveList != null && selectedApproveList.Any() && selectedDeclineList != null && selectedDeclineList.Any())
                {
                    this.CallApproveDeclineServices(selectedApproveList, 1, (result) =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve", false), true);
                    });
                }
                else if (selectedApproveList != null && selectedApproveList.Any())
                {
                    this.CallApproveDeclineServices(selectedApproveList, 1, (result) =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve", false), false);
                    });
                }
                else if (selectedDeclineList != null && selectedDeclineList.Any())
                {
                    // Declines alone need reasons before submission, so the reason list is fetched
                    // instead of calling the service directly.
                    IsBusy = false;
                    DeclineRejectReasonList();
                }
            }
        }

        /// <summary>
        /// Action type 1 is used for approvals and 2 for declines throughout this class. IsBusy is
        /// set for the duration of the call and cleared in the callback's finally, even if the
        /// caller's callback throws.
        /// </summary>
        private void CallApproveDeclineServices(List<ManagerApprovalSOWTimesheet> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWTimesheetsResponse> callback)
        {
            IsBusy = true;
            ApproveOrDeclineSOWTimesheetsRequest request = new ApproveOrDeclineSOWTimesheetsRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ActionTypeID = actionTypeID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                SOWTimesheets = approveDeclineList
            };

            ServiceCaller.CallHostService<ApproveOrDeclineSOWTimesheetsRequest, ApproveOrDeclineSOWTimesheetsResponse>(request, "ApproveOrDeclineSOWTimesheetsRequest", (r) =>
            {
                try
                {
                    callback.Invoke(r);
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
        
        /// <summary>
        /// The result popup is shown before its messages are filled in. ISApproveMessage chooses
        /// whether Approve or Decline entries are reported, and hasDeclines adds the decline
        /// continuation command.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineSOWTimesheetsResponse response, string title, bool hasDeclines = false, bool ISApproveMessage = true)
        {
            List<SuccessFailTimesheet> SuccessfailTimesheetsResults = new List<SuccessFailTimesheet>(); // Success  Failed Timesheets 
            List<SuccessFailTimesheet> Failedtimesheets = new List<SuccessFailTimesheet>();

            SuccessfailTimesheetsResults = response.SuccessTimesheet;
            Failedtimesheets = response.FailedTimesheet;
            // Only staged entries of the reported action type get a result line, so a mixed submit
            // reports just the approvals here.
            var approveorreject = SelectedTimesheetsForApprovals.Where(m => m.SelectedActionType == (ISApproveMessage ? ApprovalActionType.Approve : ApprovalActionType.Decline)).ToList();

            //Approve and decline Timehseets - 3rd Screen
            TelnotraApprovalPopup popup = new TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title
            };

            if (hasDeclines)
            {
                popup.OpenDeclinePopupCommand = this.OpenDeclinePopupCommand;
            }
            popup.CloseActionPopupCommand = this.CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = popup;



            // IF RESPONSE CONTAINS THASE TIMESSHEET THAN SET THE MESSAGE TRUE OR FALSE
            List<MessageApprove> messageresults = new List<MessageApprove>();
            // With no successes but with result messages, the messages are shown as failures and
            // the method returns. IsReloadRequired is not set and the pull count is not refreshed
            // in this case.
            if (SuccessfailTimesheetsResults.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var message in response.ResultMessages)
                {
                    MessageApprove working = new MessageApprove();
                    working.Title = message.Message.ToString();
                    working.IsSuccess = false;
                    messageresults.Add(working);
                }
                popup.ErrorMessages = messageresults;
                return;
            }
            // Each entry starts as a failure. A match in the success list marks it successful, and
            // a later match in the failed list overrides that. Example: staged 101 and 102,
            // success [101], failed [102 with error "E"] gives "101(…)" as a success and
            // "101(…)"-style "102(…) : E" as a failure.
            foreach (var t in approveorreject)
            {
                MessageApprove working = new MessageApprove()
                {
                    PkID = t.TimesheetID.ToString(),
                    Title = t.TimesheetDispaly,
                    IsSuccess = false
                };
                // IsReloadRequired is set as soon as either response list has any item, whatever
                // the ids. Response ids are strings, so they are compared with the staged int id
                // converted to text.
                foreach (var sucessFailTimesheetsResponse in SuccessfailTimesheetsResults)
                {
                    IsReloadRequired = true;
                    if (sucessFailTimesheetsResponse.TimesheetID == t.TimesheetID.ToString())
                    {
                        working.IsSuccess = true;
                    }
                }

                foreach (var sucessFailTimesheetsResponse in Failedtimesheets)
                {
                    IsReloadRequired = true;
                    if (sucessFailTimesheetsResponse.TimesheetID == t.TimesheetID.ToString())
                    {
                        working.IsSuccess = false;
                        working.Title = working.Title + " : " + sucessFailTimesheetsResponse.ErrorMessage;
                    }
                }

                messageresults.Add(working);
            }
            // After success messages are shown the pull count for the MyTime module is refreshed.
            popup.SuccessMessages = messageresults;
            this.RefreshPullCount((int)Common.Enums.EngagementModuleTitle.MyTime);
            
        }

        /// <summary>
        /// Builds one reason row per staged decline, keyed by TimesheetID, and opens the decline
        /// popup; when nothing is staged as Decline, no popup is shown.
        /// </summary>
        private void CallDeclineProcess()
        {
            List<ManagerApprovalSOWTimesheet> selectedTimesheetList = this.SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();

            if (selectedTimesheetList.Any())
            {
                // A fresh collection each time, so reasons from an earlier round are not carried
                // over.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var item in selectedTimesheetList)
                {
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = item.TimesheetID,
                        Title = item.TimesheetDispaly
                    });
                }
                IsApprovePopupVisible = true;
                // The popup's submit command is DeclineTimesheetCommand, which reads back these
                // rows by PkID.
                TelnotraDeclinePopup declinePopup = new TelnotraDeclinePopup(true)
                {
                    DeclineReasons = this.DeclineReasons,
                    DeclineReasonTappedCommand = this.DeclineReasonTappedCommand,
                    DeclineProccessCommand = this.DeclineTimesheetCommand,
                    CloseActionPopupCommand = this.CloseActionPopupCommand
                };

                ApprovePopOverConentview.Content = declinePopup;
            }

        }

        /// <summary>
        /// Fetches the client's rejection reasons. If there are any, the reason popup opens; if the
        /// list is empty, the declines are submitted without reasons.
        /// </summary>
        private void DeclineRejectReasonList()
        {
            IsBusy = true;
            var request = new TimesheetDeclineReasonRequest()
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<TimesheetDeclineReasonRequest, TimesheetDeclineReasonResponse>(request, "GetTimesheetRejectReasonDropDownRequest", (response) =>
            {
                try
                {
                    // The options are copied into CancelReasons, which DeclineReasonTappedCommand
                    // hands to the selection page.
                    if (response.RejectionReasonDropDown.DropDownItemList.Any())
                    {
                        CancelReasons = new List<DropDownItem>();
                        foreach (var reason in response.RejectionReasonDropDown.DropDownItemList)
                        {
                            CancelReasons.Add(new DropDownItem()
                            {
                                Name = reason.Name,
                                Value = reason.Value
                            });
                        }
                        CallDeclineProcess();
                    }
                    else
                    {
                        CallDeclineProcessWhenZeroReason();
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Released here whichever branch ran, including when building the popup
                    // throws.
                    IsBusy = false;
                }

            });
        }

        /// <summary>
        /// With no reasons on offer, the rows staged as Decline are sent under action type 2 with
        /// no reason ids. The result popup then reports only the rows staged as Decline.
        /// </summary>
        private void CallDeclineProcessWhenZeroReason()
        {
            List<ManagerApprovalSOWTimesheet> selectedTimesheetList = SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
            // Unlike the other callers, this callback leaves IsBusy alone;
            // CallApproveDeclineServices clears it in its finally after the popup is built.
            CallApproveDeclineServices(selectedTimesheetList, 2, (result) =>
            {
                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline", false), false, false);
            });
        }
        #endregion
    }
}
