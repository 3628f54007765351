/*
 * Shows timesheets waiting for approval and sends the user's approve or decline decisions to the
 * host service. Rows are fetched ten per page using the criteria in a shared filter view model.
 * The user marks rows one at a time or all at once, and each mark becomes an entry in
 * SelectedTimesheetsForApprovals, which every later step reads. Applying the decisions first asks
 * for confirmation on approvals with a negative sick-time balance, then sends approvals, then
 * moves to fetching decline reasons, or sends declines without reasons if the client has none.
 * Closing the result popup clears all marks and, if the service reported any outcome, reloads the
 * list from the first page.
 */
using System;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CalbeNex.Models;
using System.Collections.Generic;
using System.Linq;
using CalbeNex.Controls;
using CalbeNex.Common.Enums;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Uses state from the base list view model, such as IsBusy, IsAllSelected, RecordCount,
    /// IsReloadRequired, IsFromFilter and the popup content holders; the commands below set and
    /// clear these in a fixed order.
    /// </summary>
    public class ApproveTimesheetPageViewModel : BaseApproveListViewModel
    {
        #region Member Variables

        /// <summary>
        /// Set when the page is opened from a push notification. LoadApproveTimesheet reads it
        /// during the first load and then sets it back to false.
        /// </summary>
        bool _isFromPush;

        private bool _isDeclineButtonEnable;
        private FilterTimesheetPageViewModel _filterTimesheetPageVM;
        private Models.Timesheet _selectedTimesheet;
        private ObservableCollection<Models.Timesheet> _TimesheetList;
        private ObservableCollection<Models.Timesheet> _tempTimesheetList;
        private ObservableCollection<Models.ApproveDeclineTimeSheetDetail> _selectedTimesheetsForApprovals;
        private bool _isApproveActionVisible;
        private bool _isDeclineActionVisible;
        private Command _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;
        private ICommand _detailPageCommand;
        private IAsyncCommand _applyActionDecisionCommand;
        private ICommand _openActionPopupCommand;
        private ICommand _applyActionCommand;
        private ICommand _setDecisionCommand;
        private ICommand _openDeclinePopupCommand;
        private ICommand _closeActionPopupCommand;
        private ICommand _declineTimesheetCommand;
        private Command<object> _declineReasonTappedCommand;
        private Models.DeclineReason _selectedDeclineItem;
        private ICommand _selectedItemCommand;
        #endregion

        /// <summary>
        /// For a push, the pushed ID is written into the filter before the first load, so that load
        /// asks only for that timesheet; for example, timesheetId 512 becomes the filter text
        /// "512", which the loader parses back to 512.
        /// </summary>
        public ApproveTimesheetPageViewModel(bool isFromPush = false, int timesheetId = 0)
        {
            try
            {

                DetailPageHeader = Utilities.CultureUtility.GetResxNameByValue("Timesheets_Capital");
                IsFromPush = isFromPush;

                if (isFromPush)
                {
                    FilterTimesheetPageVM.TimesheetID = timesheetId.ToString();
                }
                // Requests the first page. False means this is not a load-more call, so the item
                // threshold is reset to 1.
                LoadApproveTimesheet(false);
                // The load-more command cannot run while IsBusy is set, so scrolling cannot start
                // a second page request while one is still running.
                ItemTresholdReachedCommand = new Command((obj) => LoadApproveTimesheet(true), (_) => !IsBusy);
                // Also limits HasResourceRatePermission on every row loaded after this point.
                IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.TimesheetAllowed;

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #region Properties
        /// <summary>
        /// Unlike the other properties, this one raises no change notification.
        /// </summary>
        public bool IsFromPush
        {
            get => _isFromPush;
            set => _isFromPush = value;
        }

        public bool IsDeclineButtonEnable
        {
            get { return _isDeclineButtonEnable; }
            set { SetProperty(ref _isDeclineButtonEnable, value); }
        }

        public FilterTimesheetPageViewModel FilterTimesheetPageVM
        {
            // Created on first read, so the constructor can write the pushed ID into it. Null
            // assignments are ignored, so the loader always has a filter to read.
            get { return _filterTimesheetPageVM ??= new FilterTimesheetPageViewModel(true); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _filterTimesheetPageVM, value);
                }

            }
        }

        public Models.Timesheet SelectedTimesheet
        {
            get
            { return _selectedTimesheet; }
            set
            {
                if (value != null)
                    SetProperty(ref _selectedTimesheet, value);
            }
        }

        /// <summary>
        /// The list the page binds to. Each page load replaces it with a fresh copy of
        /// TempTimeSheetList rather than adding rows to it.
        /// </summary>
        public ObservableCollection<Models.Timesheet> TimesheetList
        {
            get { return _TimesheetList ??= new ObservableCollection<Models.Timesheet>(); }
            set
            {
                if (value != null)
                    SetProperty(ref _TimesheetList, value);
            }
        }

        /// <summary>
        /// Holds every row loaded since the last reset and is used to skip timesheet IDs that have
        /// already been loaded in earlier pages.
        /// </summary>
        public ObservableCollection<Models.Timesheet> TempTimeSheetList
        {
            get { return _tempTimesheetList ??= new ObservableCollection<Models.Timesheet>(); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _tempTimesheetList, value);
                }

            }
        }

        /// <summary>
        /// Pending decisions, at most one per timesheet ID; the approve and decline requests are
        /// built from these entries. This setter accepts null, and the getter then creates a new
        /// empty collection.
        /// </summary>
        public ObservableCollection<Models.ApproveDeclineTimeSheetDetail> SelectedTimesheetsForApprovals
        {
            get { return _selectedTimesheetsForApprovals ??= new ObservableCollection<Models.ApproveDeclineTimeSheetDetail>(); }
            set
            {
                SetProperty(ref _selectedTimesheetsForApprovals, value);
            }
        }

        public bool IsApproveActionVisible
        {
            get { return _isApproveActionVisible; }
            set
            {
                SetProperty(ref _isApproveActionVisible, value);
            }
        }

        public bool IsDeclineActionVisible
        {
            get { return _isDeclineActionVisible; }
            set
            {
                SetProperty(ref _isDeclineActionVisible, value);
            }
        }

        public Command SearchCommand { get => _searchCommand ??= new Command(
            () =>
            {
                try
                {
                    // Opens the filter page on this same filter view model instance, so whatever
                    // the user edits there is used by the next load.
                    AppNavigationService.NavigateTo(this, FilterTimesheetPageVM);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }


            }); set => _searchCommand = value; }

        public ICommand ResetCommand { get => _resetCommand ??= new Command((obj) =>
            {
                try
                {
                    // Replaces the filter with a new one, which drops every criterion. Nothing
                    // reloads until Apply runs.
                    FilterTimesheetPageVM = new FilterTimesheetPageViewModel(true);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _resetCommand = value; }

        public ICommand ApplyCommand { get => _applyCommand ??= new Command((obj) =>
            {
                try
                {
                    string message = string.Empty;
                    // If validation fails, the message is shown and the filter page stays open.
                    if (CheckValidation(out message))
                    {
                        // IsFromFilter makes the next load start at offset 0 and discard the old
                        // rows and pending decisions. GoBack then closes the filter page that
                        // SearchCommand opened.
                        IsFromFilter = true;
                        TimesheetList = new ObservableCollection<Models.Timesheet>();
                        LoadApproveTimesheet();
                        AppNavigationService.GoBack();
                    }
                    else
                        DialogService.InfoDailog(message);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _applyCommand = value; }

        public ICommand DetailPageCommand { get => _detailPageCommand ??= new Command<Models.Timesheet>((item) =>
            {
                try
                {
                    AppNavigationService.NavigateTo(new TimesheetDetailPageViewModel(item, true));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _detailPageCommand = value; }

        /// <summary>
        /// Any exception thrown during the approve/decline sequence is passed to the logger by the
        /// async command instead of propagating.
        /// </summary>
        public IAsyncCommand ApplyActionDecisionCommand { get => _applyActionDecisionCommand ??= new AsyncCommand(StartApproveDeclineProcess, onException: (ex) => LoggerService.LogException(ex)); set => _applyActionDecisionCommand = value; }

        public ICommand OpenActionPopupCommand { get => _openActionPopupCommand ??= new Command((obj) =>
            {
                try
                {
                    // Select-all entry point: the action picked in the popup opened here is
                    // applied to every loaded row.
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
            }, (_) => !IsBusy); set => _openActionPopupCommand = value; }

        public ICommand ApplyActionCommand { get => _applyActionCommand ??= new Command<Common.Enums.ApprovalActionType>((selectedActionType) =>
            {
                try
                {
                    // The popup is hidden before the marks are updated, so the apply button's
                    // visibility is set after the popup is gone.
                    IsActionPopupVisible = false;
                    SelectTimesheetToPerformAction(selectedActionType);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            },
            (_) => !IsBusy); set => _applyActionCommand = value; }

        public ICommand SetDecisionCommand { get => _setDecisionCommand ??= new Command<Models.Timesheet>((selectedTimesheet) =>
            {
                // Single-row entry point: stores the tapped row, so the popup can show or hide
                // decline according to that row's status.
                IsAllSelected = false;
                SelectedTimesheet = selectedTimesheet;
                IsActionPopupVisible = true;
                ShowActionPopup();
            },
            (_) => !IsBusy); set => _setDecisionCommand = value; }

        public ICommand OpenDeclinePopupCommand { get => _openDeclinePopupCommand ??= new Command((obj) =>
            {
                try
                {
                    // Reached from the decline button on the result popup after a mixed submit; it
                    // fetches reasons and then opens the decline popup.
                    DeclineRejectReasonList();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _openDeclinePopupCommand = value; }

        public ICommand CloseActionPopupCommand { get => _closeActionPopupCommand ??= new Command((obj) =>
            {
                try
                {
                    // Undoes everything a decision round set up: both popups, the apply button,
                    // every pending entry and every row's mark.
                    IsApprovePopupVisible = false;
                    IsActionPopupVisible = false;
                    IsVisibleApplyDecision = false;
                    SelectedTimesheetsForApprovals.Clear();
                    // The lambda sets each row's mark. Building the collection is what runs the
                    // lambda; the collection itself is thrown away.
                    TimesheetList.Select(c =>
                            {
                                c.SelectedImageSource = ApprovalActionType.None;
                                return c;
                            }).ToObservableCollection();
                    // CallApprovePopup sets this whenever the service returned any success or
                    // failure entry, so the processed rows are fetched again from the first page.
                    if (IsReloadRequired)
                    {
                        IsFromFilter = true;
                        LoadApproveTimesheet(false);
                    }
                    // Empties the host of the result or decline popup so the old popup does not
                    // appear next time.
                    ApprovePopOverConentview.Content = new ContentView();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _closeActionPopupCommand = value; }

        public ICommand DeclineTimesheetCommand { get => _declineTimesheetCommand ??= new Command((obj) =>
        {
            try
            {
                // Matches the reasons picked in the decline popup to decline entries by timesheet
                // ID. Each DeclineReason carries its timesheet ID in PkID; for example, a reason
                // with PkID 42 and ReasonID 3 sets RejectionReasonID 3 and the reason's note on
                // the entry for timesheet 42.
                var declineList = SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                foreach (var reasonItem in DeclineReasons)
                {
                    foreach (var selectedTimesheetForDecline in declineList)
                    {
                        if (selectedTimesheetForDecline.TimeSheetID == reasonItem.PkID)
                        {
                            selectedTimesheetForDecline.RejectionReasonID = reasonItem.ReasonID;
                            selectedTimesheetForDecline.Note = reasonItem.Note;
                        }
                    }
                }
                // The last argument is false, so the result popup lists only decline entries, and
                // it has no further decline button.
                CallApproveDeclineServices(declineList, (int)ApprovalActionType.Decline, (result) =>
                 {
                     IsBusy = false;
                     CallApprovePopup(result, Utilities.CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                 });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }, (_) => !IsBusy); set => _declineTimesheetCommand = value; }

        public Command<object> DeclineReasonTappedCommand { get => _declineReasonTappedCommand ??= new Command<object>((selectedDeclineItem) =>
            {
                try
                {
                    // Stores the tapped decline row. SelectionList and TitleName are filled before
                    // navigating, so they are ready when the selection page opens with this view
                    // model; SelectedItemCommand later writes the choice back.
                    SelectedDeclineItem = selectedDeclineItem as CalbeNex.Models.DeclineReason;
                    SelectionList = CancelReasons.ToObservableCollection();
                    TitleName = Utilities.CultureUtility.GetResxNameByValue("Decline_Reason");
                    AppNavigationService.NavigateTo<ApproveTimesheetPageViewModel>(new CalbeNex.Controls.SelectionPage(), this);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _declineReasonTappedCommand = value; }

        public Models.DeclineReason SelectedDeclineItem
        {
            // Refers to the tapped decline row, so the reason written through it shows in the
            // decline popup's list and is read by DeclineTimesheetCommand. The getter supplies a
            // blank item if no row has been tapped, and null assignments are ignored.
            get { return _selectedDeclineItem ??= new Models.DeclineReason(); }
            set
            {
                if (value != null)
                    SetProperty(ref _selectedDeclineItem, value);
            }
        }

        public ICommand SelectedItemCommand { get => _selectedItemCommand ??= new Command((obj) =>
            {
                try
                {
                    // SelectedItem is expected to be a DropDownItem built from CancelReasons. Any
                    // other value makes the cast return null, and the member access that follows
                    // throws, which is logged.
                    SelectedCancelReason = SelectedItem as CalbeNex.Models.DropDownItem;
                    SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                    SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                    // Returns to the decline popup with the tapped row now holding the reason's ID
                    // and text.
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (_) => !IsBusy); set => _selectedItemCommand = value; }
        #endregion

        #region Methods

        /// <summary>
        /// Requests the next page, or the first page after a filter change, and merges the result
        /// into the list inside the service callback. IsBusy stays set from the start until an
        /// early return or the callback's finally, and it also blocks the commands. An ItemTreshold
        /// of -1 signals that paging has ended.
        /// </summary>
        public void LoadApproveTimesheet(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                // All rows are already loaded: with RecordCount 25 and 25 rows, nothing is
                // requested and paging stops, unless a decision round asked for a reload.
                if (TimesheetList.Any() && TimesheetList.Count == RecordCount && !IsReloadRequired)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }
                // Fetches when the list is empty, shorter than RecordCount, or a filter reload is
                // pending. For example, with 20 of 25 rows loaded, Offset is 20 and the page of up
                // to 10 returns 5.
                if (TimesheetList.Count <= 0 || ((TimesheetList.Count) < RecordCount) || IsFromFilter)
                {
                    if (!isFromLoadMore)
                        ItemTreshold = 1;

                    // The initializer reads IsFromFilter before the block below clears it, so a
                    // filter reload asks for offset 0.
                    TimesheetForSearchOrApprovalRequest approveRequest =
                    new TimesheetForSearchOrApprovalRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10,
                        ContactID = App.UserSession.CurrentUserInfo.ContactID,
                        Offset = IsFromFilter ? 0 : TimesheetList.Count
                    };
                    // A filter reload drops the old rows, the duplicate-check list and every
                    // pending decision, so none of them is sent later.
                    if (IsFromFilter)
                    {
                        SelectedTimesheetsForApprovals.Clear();
                        IsFromFilter = false;
                        TempTimeSheetList = new ObservableCollection<Models.Timesheet>();
                        TimesheetList = new ObservableCollection<Models.Timesheet>();
                        IsReloadRequired = false;
                    }
                    // ClientID is sent only when a real division is chosen and the text is not the
                    // placeholder resource.
                    if (!string.IsNullOrEmpty(FilterTimesheetPageVM.Division) && FilterTimesheetPageVM.Division != Utilities.CultureUtility.GetResxNameByValue("SelectWithDots") && FilterTimesheetPageVM.SelectedDivision != null)
                        approveRequest.ClientID = Convert.ToInt32(FilterTimesheetPageVM.SelectedDivision.Value);

                    approveRequest.ProjectName = FilterTimesheetPageVM.ProjectName;
                    approveRequest.ResourceFirstName = FilterTimesheetPageVM.ResourceFirstName;
                    approveRequest.ResourceLastName = FilterTimesheetPageVM.ResourceLastName;
                    approveRequest.ResourceCode = FilterTimesheetPageVM.ResourceCode;
                    approveRequest.ProjectVersion = FilterTimesheetPageVM.ProjectVersion;
                    // The ID filter must convert to a nonzero integer. A result of 0 shows an
                    // alert naming the field, frees IsBusy and stops the load.
                    if (!string.IsNullOrEmpty(FilterTimesheetPageVM.TimesheetID))
                    {
                        int id = Utilities.LinqExtensions.ConvertToInteger(FilterTimesheetPageVM.TimesheetID);
                        if (id == 0)
                        {
                            DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Timesheet_ID")), "Alert");
                            IsBusy = false;
                            return;

                        }
                        approveRequest.TimesheetID = id;
                    }

                    // Dates are converted to English-culture values, so the service gets one
                    // format whatever the device language; an empty field sends no bound.
                    if (FilterTimesheetPageVM.MinPDEndDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MinPDEndDate))
                        approveRequest.MinPeriodEnding = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MinPDEndDate);
                    else
                        approveRequest.MinPeriodEnding = null;

                    if (FilterTimesheetPageVM.MaxPDEndDate != null && !string.IsNullOrEmpty(FilterTimesheetPageVM.MaxPDEndDate))
                        approveRequest.MaxPeriodEnding = Utilities.CultureUtility.GetDateValueInEnglish(FilterTimesheetPageVM.MaxPDEndDate);
                    else
                        approveRequest.MaxPeriodEnding = null;

                    // Pay amount and total hours are both checked with the money validator and
                    // sent as English-culture decimals. An invalid entry shows an alert and stops
                    // the load.
                    if (!string.IsNullOrEmpty(FilterTimesheetPageVM.PayAmount))
                    {
                        if (!Utilities.LinqExtensions.IsValidMoney(FilterTimesheetPageVM.PayAmount))
                        {
                            DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Pay_Amount")), "Alert");
                            IsBusy = false;
                            return;
                        }
                        approveRequest.PayAmount = Utilities.CultureUtility.GetDecimalValueInEnglish(FilterTimesheetPageVM.PayAmount);
                    }

                    if (!string.IsNullOrEmpty(FilterTimesheetPageVM.TotalHours))
                    {
                        if (!Utilities.LinqExtensions.IsValidMoney(FilterTimesheetPageVM.TotalHours))
                        {
                            DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Total_Time")), "Alert");
                            IsBusy = false;
                            return;
                        }
                        approveRequest.TotalHours = Utilities.CultureUtility.GetDecimalValueInEnglish(FilterTimesheetPageVM.TotalHours);
                    }
                    approveRequest.SortColumnName = FilterTimesheetPageVM.SortBy;
                    approveRequest.IsSortInAscendingOrder = FilterTimesheetPageVM.IsSortInAscendingOrder;

                    // The business unit is sent only when one is chosen and its name is not the
                    // placeholder resource.
                    if (FilterTimesheetPageVM.SelectedBusinessUnit != null && FilterTimesheetPageVM.SelectedBusinessUnit.OrgLevelName != Utilities.CultureUtility.GetResxNameByValue("SelectWithDots"))
                        approveRequest.OrgLevelID = FilterTimesheetPageVM.SelectedBusinessUnit.OrgLevelChildID;

                    approveRequest.ResourceFirstName = FilterTimesheetPageVM.ResourceFirstName;
                    approveRequest.ResourceLastName = FilterTimesheetPageVM.ResourceLastName;

                    if (IsFromPush)
                    {
                        if (!string.IsNullOrEmpty(FilterTimesheetPageVM.TimesheetID))
                        {
                            int id = Utilities.LinqExtensions.ConvertToInteger(FilterTimesheetPageVM.TimesheetID);
                            if (id == 0)
                            {
                                DialogService.InfoDailog(Utilities.CultureUtility.GetResxNameByValue("INVALID_FIELD_ENTRY").Replace("##FIELDNAME", Utilities.CultureUtility.GetResxNameByValue("Timesheet_ID")), "Alert");
                                IsBusy = false;
                                return;

                            }
                            approveRequest.TimesheetID = id;

                        }
                        IsFromPush = false;
                    }

                    // The callback runs when the host replies, and every path through it ends in
                    // the finally that clears IsBusy.
                    ServiceCaller.CallHostService<TimesheetForSearchOrApprovalRequest, TimesheetsResponse>(approveRequest, "FilterTimesheetsForApprovalRequest", (timesheetResponse) =>
                    {
                        try
                        {
                            if (timesheetResponse.ResultSuccess)
                            {
                                // The server's total for this filter; the checks at the top of
                                // this method compare the loaded count against it.
                                RecordCount = timesheetResponse.RecordCount;
                                IsVisibleNoRecords = RecordCount == 0;
                                // An empty page means there is nothing more to fetch.
                                if (timesheetResponse.Timesheets.Count == 0)
                                {
                                    ItemTreshold = -1;
                                    return;
                                }
                                foreach (var timesheet in timesheetResponse.Timesheets)
                                {
                                    // Rows whose timesheet ID is already loaded are skipped, so
                                    // overlapping pages do not create duplicates.
                                    if (!TempTimeSheetList.Any(p => p.TimesheetID == timesheet.TimesheetID))
                                    {
                                        // The sick-time balance is shown only when tracking is on
                                        // and the first custom field is visible to managers.
                                        // Values above 1 get the plural unit: DefaultValue "8"
                                        // gives "8 (" plus the Hours resource plus ")", while "1"
                                        // or "0.5" gets the singular.
                                        if (timesheet.SickTimeAccrualTracking && timesheet.SickTimeCustomizedFieldsCollection.Count > 0 && timesheet.SickTimeCustomizedFieldsCollection[0].VisibleToManager)
                                        {
                                            var customField = timesheet.SickTimeCustomizedFieldsCollection[0];
                                            timesheet.SicktimebalanceLabel = customField.Caption + ": ";
                                            timesheet.IsSicktimebalanceVisible = customField.VisibleToManager;
                                            timesheet.SicktimebalanceValue = Convert.ToDouble(customField.DefaultValue) > 1 ? customField.DefaultValue + " (" + Utilities.CultureUtility.GetResxNameByValue("Hours") + ")" : customField.DefaultValue + " (" + Utilities.CultureUtility.GetResxNameByValue("Hour") + ")";
                                        }
                                        // Both flags are permission checks for the row's
                                        // requisition type in the timesheets module; the rate flag
                                        // also requires IsDetailSectionVisible.
                                        timesheet.HasResourceNamePermission = PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcename", timesheet.RequisitionTypeID, (int)Common.Enums.Module.Timesheets);
                                        timesheet.HasResourceRatePermission = IsDetailSectionVisible && PermissionCheck.HasPermission("evvalor.com/vms/timesheets/hideresourcerates", timesheet.RequisitionTypeID, (int)Common.Enums.Module.Timesheets);
                                        TempTimeSheetList.Add(timesheet);
                                    }
                                }
                                // Replacing the whole collection raises a single property change
                                // for the bound list instead of one change per added row.
                                TimesheetList = TempTimeSheetList.ToObservableCollection();
                            }
                            else
                            {
                                // On a failed result the response's message is shown and the list
                                // is left unchanged.
                                DialogService.ShowMessage(timesheetResponse, "");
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
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);

            }
        }

        /// <summary>
        /// A pair of dates is compared only when both ends are filled, so a pair with an open end
        /// passes. The first pair that fails sets error and returns false; an exception is logged
        /// and the method then returns true.
        /// </summary>
        bool CheckValidation(out string error)
        {
            bool isvalid = true;
            error = string.Empty;
            try
            {

                if ((!string.IsNullOrEmpty(FilterTimesheetPageVM.MinSubmitStartDate)) && (!string.IsNullOrEmpty(FilterTimesheetPageVM.MaxSubmitStartDate)))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterTimesheetPageVM.MinSubmitStartDate, FilterTimesheetPageVM.MaxSubmitStartDate, true, out error))
                        return false;
                }
                if ((!string.IsNullOrEmpty(FilterTimesheetPageVM.MinPDEndDate)) && (!string.IsNullOrEmpty(FilterTimesheetPageVM.MaxPDEndDate)))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterTimesheetPageVM.MinPDEndDate, FilterTimesheetPageVM.MaxPDEndDate, true, out error))
                        return false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return isvalid;
        }

        /// <summary>
        /// For a single sheet the popup is rebuilt every time, so the decline option follows that
        /// sheet's status and is hidden for STARTED sheets. SelectedTimesheet keeps the last sheet,
        /// so select-all goes by IsAllSelected. The select-all popup is reused, and rebuilt when the
        /// last popup hid decline, so decline is always allowed.
        /// </summary>
        void ShowActionPopup()
        {
            if (SelectedTimesheet != null && !IsAllSelected)
            {
                var popup = new TelnotraActionSelectionPopup(false, true) { ShowDeclineOption = (SelectedTimesheet.TimeStatusID == (int)Utilities.Enums.TimesheetStatus.InProgress) ? false : true };
                // Binds IsAllSelected into the popup, so the popup reflects whether the chosen
                // action will apply to all rows.
                popup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, nameof(IsAllSelected));
                popup.ApplyActionCommand = ApplyActionCommand;
                ActionSelectionPopupContent = new ContentView()
                {
                    Content = popup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
            }
            else
            {
                // The cast expects Content to be the action popup, and both branches of this
                // method place one there.
                if (ActionSelectionPopupContent == null || !((TelnotraActionSelectionPopup)ActionSelectionPopupContent.Content).ShowDeclineOption)
                {
                    var popup = new TelnotraActionSelectionPopup(false, true);
                    popup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, nameof(IsAllSelected));
                    popup.ApplyActionCommand = ApplyActionCommand;
                    ActionSelectionPopupContent = new ContentView()
                    {
                        Content = popup,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                }
            }
        }

        /// <summary>
        /// Records the chosen action. For one row, it updates that row's mark and adds, updates or
        /// removes its pending entry, with None removing it. For select-all, it replaces every
        /// pending entry with one new entry per loaded row.
        /// </summary>
        private void SelectTimesheetToPerformAction(ApprovalActionType actionType)
        {
            try
            {
                if (!IsAllSelected)
                {
                    // Uses the same pattern as the close command: building the collection runs the
                    // setter on the matching row.
                    TimesheetList.Where(x => x.TimesheetID == SelectedTimesheet.TimesheetID).Select(c =>
                            {
                                c.SelectedImageSource = actionType;
                                return c;
                            }).ToObservableCollection();

                    // At most one entry is kept per timesheet ID, so a second choice for the same
                    // row changes the existing entry.
                    var approvePopupItem = SelectedTimesheetsForApprovals.Where(x => x.TimeSheetID == SelectedTimesheet.TimesheetID).FirstOrDefault();

                    if (actionType != ApprovalActionType.None)
                    {
                        if (approvePopupItem == null)
                        {
                            // TimesheetName is "name .. ID" when the row's name permission flag is
                            // set, otherwise just the ID; for example, ID 42 gives "42". The
                            // result popup uses it as the row title.
                            var pop = new ApproveDeclineTimeSheetDetail()
                            {
                                TimeSheetID = SelectedTimesheet.TimesheetID,
                                SickTimeCustomizedFieldsCollection = SelectedTimesheet.SickTimeCustomizedFieldsCollection,
                                SicktimebalanceValue = SelectedTimesheet.SicktimebalanceValue,
                                SickTimeAccrualTracking = SelectedTimesheet.SickTimeAccrualTracking,
                                SelectedActionType = actionType,
                                ResourceName = SelectedTimesheet.ResourceName,
                                TimesheetName = SelectedTimesheet.HasResourceNamePermission ? String.Concat(SelectedTimesheet.ResourceName, " .. ", SelectedTimesheet.TimesheetID.ToString()) : SelectedTimesheet.TimesheetID.ToString()
                            };
                            SelectedTimesheetsForApprovals.Add(pop);
                        }
                        else
                        {
                            approvePopupItem.SelectedActionType = actionType;
                        }
                    }
                    else
                    {
                        if (approvePopupItem != null)
                        {
                            SelectedTimesheetsForApprovals.Remove(approvePopupItem);
                        }
                        approvePopupItem = null;
                    }
                }
                else
                {
                    // Select-all covers only the rows already paged in, not every record counted
                    // in RecordCount.
                    TimesheetList.Select(c =>
                    {
                        c.SelectedImageSource = actionType;
                        return c;
                    }).ToObservableCollection();
                    SelectedTimesheetsForApprovals.Clear();
                    if (actionType != ApprovalActionType.None)
                    {
                        foreach (var item in TimesheetList)
                        {
                            SelectedTimesheetsForApprovals.Add(new ApproveDeclineTimeSheetDetail()
                            {
                                TimeSheetID = item.TimesheetID,
                                SickTimeCustomizedFieldsCollection = item.SickTimeCustomizedFieldsCollection,
                                SicktimebalanceValue = item.SicktimebalanceValue,
                                SickTimeAccrualTracking = item.SickTimeAccrualTracking,
                                ResourceName = item.ResourceName,
                                SelectedActionType = actionType,
                                TimesheetName = item.HasResourceNamePermission ? String.Concat(item.ResourceName, " .. ", item.TimesheetID.ToString()) : item.TimesheetID.ToString()
                            });
                        }
                    }
                    // Reset so that the next popup opens in single-row mode unless select-all is
                    // chosen again.
                    IsAllSelected = false;
                }
                // The apply button is shown while at least one decision is pending.
                IsVisibleApplyDecision = SelectedTimesheetsForApprovals.Any();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// If any approval is pending, the sick-time confirmations run first. A selection with only
        /// declines goes straight to the submit step, which then fetches decline reasons.
        /// </summary>
        async Task StartApproveDeclineProcess()
        {
            IsAllSelected = false;
            if (SelectedTimesheetsForApprovals != null && SelectedTimesheetsForApprovals.Any())
            {
                IsFromDetail = false;
                if (SelectedTimesheetsForApprovals.Any(item => item.SelectedActionType == ApprovalActionType.Approve))
                {
                    await PerformApprovals();
                }
                else
                {
                    CallApproveDeclienMethod();
                }
            }
        }
        async Task PerformApprovals()
        {
            if (SelectedTimesheetsForApprovals.Any())
            {
                // Taken before any entry is removed, so the second button stays Skip even if
                // removals leave only one entry.
                bool multipleTimesheetsInititallySelected = SelectedTimesheetsForApprovals.Count > 1;

                // A deferred query: selected rows with exactly one sick-time field whose
                // DefaultValue converts to a value below zero, such as "-2.5". Each row is checked
                // against the current selection when the loop reaches it.
                var timesheets = TimesheetList.Where(p => SelectedTimesheetsForApprovals.Any(q => q.TimeSheetID == p.TimesheetID)).Where(p => p.SickTimeCustomizedFieldsCollection != null && p.SickTimeCustomizedFieldsCollection.Count == 1 && (p.SickTimeCustomizedFieldsCollection.FirstOrDefault() != null) && Convert.ToDouble(p.SickTimeCustomizedFieldsCollection.FirstOrDefault().DefaultValue) < 0);
                if (timesheets != null && timesheets.Any())
                {
                    foreach (var timesheetitem in timesheets)
                    {
                        string confirmationTxt = Utilities.CultureUtility.GetResxNameByValue("Approving")+" "+ Utilities.CultureUtility.GetResxNameByValue("Timesheet") + " "+ Utilities.CultureUtility.GetResxNameByValue("For")+" " + timesheetitem.ResourceName + " "+ Utilities.CultureUtility.GetResxNameByValue("Timesheet_ID") + ":" +timesheetitem.TimesheetID.ToString() + ") "+ Utilities.CultureUtility.GetResxNameByValue("availableSickTimeConfirmation1") + timesheetitem.SicktimebalanceValue+ Utilities.CultureUtility.GetResxNameByValue("Hours")+ ". "+ Utilities.CultureUtility.GetResxNameByValue("availableSickTimeConfirmation2");
                        // Each confirmation is awaited in turn. When the callback receives true,
                        // that entry is removed from the pending decisions and is not sent.
                        await DialogService.ConfirmDailog(confirmationTxt, "", Utilities.CultureUtility.GetResxNameByValue("Continue"), multipleTimesheetsInititallySelected ? Utilities.CultureUtility.GetResxNameByValue("Skip") : Utilities.CultureUtility.GetResxNameByValue("Cancel"), (re) =>
                        {
                            if (re)
                            {
                                var timesheetSelection = SelectedTimesheetsForApprovals.Where(p => p.TimeSheetID == timesheetitem.TimesheetID).FirstOrDefault();
                                if (timesheetSelection != null)
                                {
                                    SelectedTimesheetsForApprovals.Remove(timesheetSelection);
                                }
                            }
                        });
                    }
                }
                // Runs after all confirmations, using whatever entries remain.
                CallApproveDeclienMethod();
            }
        }

        /// <summary>
        /// Approvals are always sent first. With a mix, the result popup gets a decline button
        /// (hasDeclines) that leads to the reason step for the remaining entries. With only
        /// declines, the method frees IsBusy and goes straight to fetching reasons.
        /// </summary>
        private void CallApproveDeclienMethod()
        {
            try
            {
                IsBusy = true;
                if (SelectedTimesheetsForApprovals != null && SelectedTimesheetsForApprovals.Count > 0)
                {
                    var approveList = SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                    var declineList = SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                    if (approveList != null && approveList.Any() && declineList != null && declineList.Any())
                    {
                        CallApproveDeclineServices(approveList, (int)ApprovalActionType.Approve, (result) =>
                        {
                            IsBusy = false;
                            CallApprovePopup(result, Utilities.CultureUtility.GetResxNameByValue("Btn_Approve"), true);
                        });
                    }
                    else if (approveList != null && approveList.Any())
                    {
                        CallApproveDeclineServices(approveList, (int)ApprovalActionType.Approve, (result) =>
                        {
                            IsBusy = false;
                            CallApprovePopup(result, Utilities.CultureUtility.GetResxNameByValue("Btn_Approve"));
                        });
                    }
                    else if (declineList != null && declineList.Any())
                    {
                        IsBusy = false;
                        DeclineRejectReasonList();
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

        }
        /// <summary>
        /// Shared sender for both actions. IsBusy is set before sending and cleared in the finally,
        /// whether or not the callback throws.
        /// </summary>
        void CallApproveDeclineServices(List<Models.ApproveDeclineTimeSheetDetail> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineTimesheetResponse> callback)
        {
            IsBusy = true;
            var request = new ApproveOrDeclineTimesheetRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                ActionTypeID = actionTypeID,
                TimeSheetList = approveDeclineList
            };
            ServiceCaller.CallHostService<ApproveOrDeclineTimesheetRequest, ApproveOrDeclineTimesheetResponse>(request, "ApproveOrDeclineTimesheetRequest", (r) =>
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
        /// Builds the result popup for the entries of one action: Approve, unless ISApproveMessage
        /// is false. Decline text is passed as the title by the caller.
        /// </summary>
        private void CallApprovePopup(Models.ApproveOrDeclineTimesheetResponse response, string title, bool hasDeclines = false, Boolean ISApproveMessage = true)
        {
            List<Models.SuccessFailTimesheet> successMessageList = new List<Models.SuccessFailTimesheet>();
            List<Models.SuccessFailTimesheet> failMessageList = new List<Models.SuccessFailTimesheet>();
            successMessageList = response.SuccessTimesheet;
            failMessageList = response.FailedTimesheet;
            var currentItems = SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == (!ISApproveMessage ? ApprovalActionType.Decline : ApprovalActionType.Approve)).ToList();
            var popup = new TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title
            };
            if (hasDeclines)
            {
                // Only a mixed submit gets the decline button, which continues with the entries
                // that were not sent.
                popup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            popup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = popup;
            List<Models.MessageApprove> messageApproveList = new List<Models.MessageApprove>();
            // If there are no successes and the service sent messages, those messages are shown as
            // errors and the method returns before the pending-count refresh.
            if (successMessageList.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var msgitem in response.ResultMessages)
                {
                    Models.MessageApprove approvemsg = new Models.MessageApprove();
                    approvemsg.Title = msgitem.Message.ToString();
                    approvemsg.IsSuccess = false;

                    messageApproveList.Add(approvemsg);
                }

                popup.ErrorMessages = messageApproveList;
                return;
            }
            else
            {
                // Each entry starts as failed and becomes successful if its ID is in the success
                // list. If its ID is in the fail list, it goes back to failed with the server's
                // error appended, so the fail list takes precedence. For example, entries 1 and 2
                // with success [1] and fail [2, "locked"] show 1 as successful and 2 with " :
                // locked".
                foreach (var msgitem in currentItems)
                {
                    Models.MessageApprove approvemsg = new Models.MessageApprove();
                    approvemsg.PkID = msgitem.TimeSheetID.ToString();
                    // Commas in the title are replaced with the " .. " separator.
                    approvemsg.Title = msgitem.TimesheetName.Replace(",", " .. ");
                    approvemsg.IsSuccess = false;
                    foreach (var item in successMessageList)
                    {
                        // Any returned entry, whether or not it matches this row, marks the list
                        // for reload when the popup is closed.
                        IsReloadRequired = true;
                        if (item.TimesheetID == msgitem.TimeSheetID.ToString())
                        {
                            approvemsg.IsSuccess = true;
                        }
                    }

                    foreach (var item in failMessageList)
                    {
                        IsReloadRequired = true;
                        if (item.TimesheetID == msgitem.TimeSheetID.ToString())
                        {
                            approvemsg.IsSuccess = false;
                            approvemsg.Title = approvemsg.Title + " : " + item.ErrorMessage;
                        }
                    }
                    messageApproveList.Add(approvemsg);
                }
                popup.SuccessMessages = messageApproveList;
            }
            // Refreshes the pending count for the MyTime module once the result has been shown.
            RefreshPullCount((int)Common.Enums.EngagementModuleTitle.MyTime);
        }

        /// <summary>
        /// Opens the decline popup with one DeclineReason per decline entry. PkID holds the
        /// timesheet ID so DeclineTimesheetCommand can match reasons back, and the popup uses this
        /// view model's tap, submit and close commands.
        /// </summary>
        void CallDeclineProcess()
        {
            try
            {
                var declineList = SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                if (declineList.Any())
                {
                    DeclineReasons = new ObservableCollection<Models.DeclineReason>();
                    foreach (var timesheetItem in declineList)
                    {
                        DeclineReasons.Add(new Models.DeclineReason() { PkID = timesheetItem.TimeSheetID, Title = timesheetItem.TimesheetName });
                    }
                    IsApprovePopupVisible = true;
                    var popup = new TelnotraDeclinePopup(true)
                    {
                        DeclineReasons = this.DeclineReasons,
                        DeclineReasonTappedCommand = this.DeclineReasonTappedCommand,
                        DeclineProccessCommand = this.DeclineTimesheetCommand,
                        CloseActionPopupCommand = this.CloseActionPopupCommand,
                    };
                    ApprovePopOverConentview.Content = popup;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Fetches the client's rejection reasons. If there are any, they become CancelReasons for
        /// the selection page and the decline popup opens; if there are none, the declines are sent
        /// without reasons.
        /// </summary>
        private void DeclineRejectReasonList()
        {
            try
            {
                IsBusy = true;
                var declineReasonRequest = new TimesheetDeclineReasonRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<TimesheetDeclineReasonRequest, TimesheetDeclineReasonResponse>(declineReasonRequest, "GetTimesheetRejectReasonDropDownRequest", response =>
                 {
                     try
                     {
                         if (response.RejectionReasonDropDown.DropDownItemList.Any())
                         {
                             // Copies each reason into a new DropDownItem holding only its name
                             // and value.
                             CancelReasons = new List<Models.DropDownItem>();
                             foreach (var reasonItem in response.RejectionReasonDropDown.DropDownItemList)
                             {
                                 CancelReasons.Add(new Models.DropDownItem()
                                 {
                                     Name = reasonItem.Name,
                                     Value = reasonItem.Value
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
                         IsBusy = false;
                     }
                 });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Fallback used when the client has no rejection reasons set up, so no reason can be
        /// picked.
        /// </summary>
        private void CallDeclineProcessWhenZeroReason()
        {

            // Only the entries marked for decline are sent with the decline action. The result
            // popup lists the same entries.
            CallApproveDeclineServices(SelectedTimesheetsForApprovals.Where((item) => item.SelectedActionType == ApprovalActionType.Decline).ToList(), (int)ApprovalActionType.Decline, (result) =>
            {
                CallApprovePopup(result, Utilities.CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
            });
        }
        #endregion
    }
}
