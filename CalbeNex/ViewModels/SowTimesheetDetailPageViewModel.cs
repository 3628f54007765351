/*
 * Loads one SOW timesheet from the host service by its ID and builds its detail page in code: a
 * summary grid, secondary info tabs and footer buttons chosen from flags in the response. The
 * constructor keeps only the ID and calls GetTimeshetDetails, whose callback stores the response
 * and model, then fills tabs, summary, default content, adjustments and footer in that order.
 * Footer buttons lead to edit navigation, to submit or cancel requests that may need a confirmed
 * second round trip, or, for a manager, to approve and decline requests reported in a popup.
 * IsBusy gates requests and several commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Detail view model for a single SOW timesheet. DetailContentView, MoreInfoOptions,
    /// currentTab, secondaryTab, DeclineReasons, CancelReasons, SelectionList and the popup
    /// visibility flags are not declared in this class, so they come from the base view model it
    /// extends. Every state change a user can trigger here goes through the host service first, and
    /// the page is rebuilt from the fresh response rather than edited in place.
    /// </summary>
    public class SowTimesheetDetailPageViewModel : BaseDetailWithTabViewModel
    {
        #region Private Fields

        /// <summary>
        /// Holds the summary grid. It is replaced on every LoadDetailSummary run and then placed
        /// inside DetailScrollview, so no reference to an older grid stays live after a reload.
        /// </summary>
        private ContentView detailsContentView;
        /// <summary>
        /// Model part of the last successful detail response; null until the first one arrives.
        /// HandleCancelAndSubmitTimesheet sends nothing while it is null, and the summary and tab
        /// builders throw on it, with the exception logged.
        /// </summary>
        private SOWTimesheetDetailModel sOWTimesheetDetailModel = null;
        /// <summary>
        /// Whole detail response from the last successful load. The footer builders read its flags,
        /// the total hours and line item tabs get it passed in, and the edit page receives it so it
        /// can prefill the form.
        /// </summary>
        private SOWTimesheetDetailsResponse sOWTimesheetDetailsResponse = null;
        /// <summary>
        /// Optional list page view model passed to the constructor. When it is null no list reload
        /// is attempted after submit, cancel or leaving through the Cancel button.
        /// </summary>
        private SowTimesheetListPageViewModel sowTimesheetListPageViewModel = null;
        /// <summary>
        /// The only key sent with detail requests. It is set once in the constructor, so every
        /// reload fetches the same timesheet.
        /// </summary>
        private int timesheetID;
        /// <summary>
        /// Set to true by CallApprovePopup as soon as the approve or decline response carries any
        /// success or failure entry. CloseActionPopupCommand reads it to decide whether closing the
        /// result popup also goes back to the approval list and reloads it.
        /// </summary>
        private bool isBackToList = false;
        #endregion
        #region Properties
        /// <summary>
        /// Created up front so callers can set its Content without a null check. CallApprovePopup
        /// and CallDeclineProcess put their popups into it, and CloseActionPopupCommand empties it
        /// again.
        /// </summary>
        private ContentView _approvePopOverConentview = new ContentView();
        private ScrollView _detailScrollview;
        /// <summary>
        /// Gets or sets the scroll view holding the detail summary.
        /// </summary>
        /// <value>The detail scroll view.</value>
        public ScrollView DetailScrollview
        {
            // Lazily creates the scroll view on first read; the setter ignores null, so a binding
            // can never clear it and LoadDetailSummary can always set its padding and content.
            get { return this._detailScrollview ?? (this._detailScrollview = new ScrollView()); }
            set { if (value != null) { SetProperty(ref this._detailScrollview, value, nameof(DetailScrollview)); } }
        }
        private List<SOWAdjustment> _adjustmentList;
        /// <summary>
        /// Gets or sets the adjustment list.
        /// </summary>
        /// <value>The adjustment list.</value>
        public List<SOWAdjustment> AdjustmentList
        {
            // Filled by GetTimeshetDetails when adjustment history is visible. The adjustment
            // history view is built with this view model as its context, so it reads this list
            // from here.
            get { return this._adjustmentList ?? (this._adjustmentList = new List<SOWAdjustment>()); }
            set { if (value != null) { SetProperty(ref this._adjustmentList, value, nameof(AdjustmentList)); } }
        }
        private List<SOWTimesheetDetailsResponseDetailModel> _timesheetListEntry;
        /// <summary>
        /// Gets or sets the timesheet entries.
        /// </summary>
        /// <value>The timesheet entries.</value>
        public List<SOWTimesheetDetailsResponseDetailModel> TimesheetListEntry
        {
            get { return this._timesheetListEntry ?? (this._timesheetListEntry = new List<SOWTimesheetDetailsResponseDetailModel>()); }
            set { if (value != null) { SetProperty(ref this._timesheetListEntry, value, nameof(TimesheetListEntry)); } }
        }
        private List<SowTimesheetEntryGroup> _sowTimesheetEntryGroup;


        /// <summary>
        /// Gets or sets the timesheet entry groups.
        /// </summary>
        /// <value>The timesheet entry groups.</value>
        public List<SowTimesheetEntryGroup> SowTimesheetEntryGroupList
        {
            get { return this._sowTimesheetEntryGroup ?? (this._sowTimesheetEntryGroup = new List<SowTimesheetEntryGroup>()); }
            set { if (value != null) { SetProperty(ref this._sowTimesheetEntryGroup, value, nameof(SowTimesheetEntryGroupList)); } }
        }

        private Grid _footerButtonsContent;
        /// <summary>
        /// FooterButtonsContent
        /// </summary>
        public Grid FooterButtonsContent
        {
            // LoadFooterButton swaps in a brand new grid on each load instead of clearing the old
            // one, and the setter raises a change so the page rebinds to the new grid. Unlike the
            // list properties this setter accepts null, after which the getter builds an empty
            // grid.
            get { return this._footerButtonsContent ?? (this._footerButtonsContent = new Grid()); }
            set { SetProperty(ref this._footerButtonsContent, value, nameof(FooterButtonsContent)); }
        }
        private ContentView _confirmPopUpContentView;

        /// <summary>
        /// Gets or sets the ConfirmPopUpContentView
        /// </summary>
        /// <value>The ConfirmPopUpContentView.</value>
        public ContentView ConfirmPopUpContentView
        {
            // No lazy creation here: it stays null until the cancel confirmation is first opened,
            // which then gives it a fresh view for each showing.
            get { return _confirmPopUpContentView; }
            set { SetProperty(ref _confirmPopUpContentView, value, nameof(ConfirmPopUpContentView)); }
        }
        private ContentView _confirmPopUpSubmitContentView;

        /// <summary>
        /// Gets or sets the ConfirmPopUpSubmitContentView
        /// </summary>
        /// <value>The ConfirmPopUpSubmitContentView.</value>
        public ContentView ConfirmPopUpSubmitContentView
        {
            // Separate from ConfirmPopUpContentView so the server's submit confirmation message
            // can appear in its own view; both views share the single IsConfirmPopupVisible flag.
            get { return _confirmPopUpSubmitContentView; }
            set { SetProperty(ref _confirmPopUpSubmitContentView, value, nameof(ConfirmPopUpSubmitContentView)); }
        }
        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;

        /// <summary>
        /// Gets or sets the BottomMoreInfoOptions.
        /// </summary>
        /// <value>The BottomMoreInfoOptions.</value>
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            // Filled by LoadMoreButtonBottomPopup each time the More button is tapped; the sheet
            // shows these options and reports a tap through BottomMoreInfoPageTappedCommand.
            get { return this._bottomMoreInfoOptions ?? (this._bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>()); }
            set { if (value != null) { SetProperty(ref this._bottomMoreInfoOptions, value, nameof(BottomMoreInfoOptions)); } }
        }
        private ObservableCollection<ManagerApprovalSOWTimesheet> _selectedTimesheetsForApprovals;
        /// <summary>
        /// Gets or sets the timesheets selected for approval.
        /// </summary>
        /// <value>The timesheets selected for approval.</value>
        public ObservableCollection<ManagerApprovalSOWTimesheet> SelectedTimesheetsForApprovals
        {
            // The entries approve and decline act on. This view model reads, marks and clears them
            // but never adds any, so the approve and decline buttons do nothing while it is empty.
            get { return this._selectedTimesheetsForApprovals ?? (this._selectedTimesheetsForApprovals = new ObservableCollection<ManagerApprovalSOWTimesheet>()); }
            set { this.SetProperty(ref this._selectedTimesheetsForApprovals, value, nameof(SelectedTimesheetsForApprovals)); }
        }
        /// <summary>
        /// Gets or sets the ApprovePopOverConentview.
        /// </summary>
        /// <value>The ApprovePopOverConentview.</value>
        public ContentView ApprovePopOverConentview
        {
            get { return _approvePopOverConentview; }
            set { SetProperty(ref _approvePopOverConentview, value, nameof(ApprovePopOverConentview)); }
        }

        #endregion
        #region Bindable Commands
        private ICommand _bottomMoreTabsCloseCommand;
        public ICommand BottomMoreTabsCloseCommand
        {
            get
            {
                // Only hides the More options sheet. The command is disabled while IsBusy is true,
                // judged by its can-execute delegate.
                return _bottomMoreTabsCloseCommand ?? (_bottomMoreTabsCloseCommand = new Command(obj =>
                {
                    IsBottomMoreInfoPopupVisible = false;
                }, _ => !IsBusy));
            }

            set
            {
                _bottomMoreTabsCloseCommand = value;
            }
        }

        private ICommand _bottomMoreInfoPageTappedCommand;
        public ICommand BottomMoreInfoPageTappedCommand
        {
            get
            {
                // Hides the sheet before acting so a confirm popup or navigation is not covered by
                // it. A null option throws on its ID and the exception is logged.
                return _bottomMoreInfoPageTappedCommand ?? (_bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>(selectedOption =>
                {
                    try
                    {
                        IsBottomMoreInfoPopupVisible = false;
                        PerformMoreButtonActions(selectedOption.ID, selectedOption.Index);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set
            {
                _bottomMoreInfoPageTappedCommand = value;
            }
        }

        private ICommand _closeConfirmPopupCommand;

        /// <summary>
        /// Gets or sets the CloseConfirmPopupCommand.
        /// </summary>
        /// <value>The CloseConfirmPopupCommand.</value>
        public ICommand CloseConfirmPopupCommand
        {
            get
            {
                // Used for both the close and the No button of both confirm dialogs. It has no
                // busy check, so the dialog can be dismissed while a request is running.
                return _closeConfirmPopupCommand ?? (_closeConfirmPopupCommand = new Command(() =>
                {
                    IsConfirmPopupVisible = false;
                }));
            }

            set
            {
                _closeConfirmPopupCommand = value;
            }
        }
        private ICommand _confirmOkButtonCommand;
        /// <summary>
        /// Gets or sets the ConfirmOkButtonCommand.
        /// </summary>
        /// <value>The ConfirmOkButtonCommand.</value>
        public ICommand ConfirmOkButtonCommand
        {
            get
            {
                // OK of the cancel confirmation: sends the Cancelled status with the confirmation
                // flag left false, so the server may still ask for the no worker manager
                // confirmation.
                return _confirmOkButtonCommand ?? (_confirmOkButtonCommand = new Command(() =>
                {
                    try
                    {
                        HandleCancelAndSubmitTimesheet((int)SOWTimesheetStatus.Cancelled);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _confirmOkButtonCommand = value;
            }
        }
        private ICommand _confirmSubmitButtonCommand;
        /// <summary>
        /// Gets or sets the ConfirmSubmitButtonCommand.
        /// </summary>
        /// <value>The ConfirmSubmitButtonCommand.</value>
        public ICommand ConfirmSubmitButtonCommand
        {
            get
            {
                // OK of the server-requested confirmation: sends Submitted again with the
                // confirmation flag true, which makes the response handler skip the info dialog
                // and only refresh.
                return _confirmSubmitButtonCommand ?? (_confirmSubmitButtonCommand = new Command(() =>
                {
                    try
                    {
                        HandleCancelAndSubmitTimesheet((int)SOWTimesheetStatus.Submitted, true);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _confirmSubmitButtonCommand = value;
            }
        }
        private ICommand _declineTimesheetCommand;
        /// <summary>
        /// Decline Timesheet
        /// </summary>
        public ICommand DeclineTimesheetCommand
        {
            get
            {
                // Bound to the footer Decline button for managers. It does not send anything
                // itself; with a selection it fetches the decline reasons first, and the request
                // goes out later from the decline popup or the zero reason path.
                return _declineTimesheetCommand ?? (_declineTimesheetCommand = new Command(obj =>
                {
                    try
                    {
                        CallApproveDeclienMethod((int)ApprovalActionType.Decline);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _declineTimesheetCommand = value;
            }
        }
        public ICommand ApproveTimesheetCommand
        {
            get
            {
                // Bound to the footer Approve button; with a non-empty selection it marks the
                // first entry and sends the approval at once, then shows the result popup.
                return _approveTimesheetCommand ?? (_approveTimesheetCommand = new Command(obj =>
                {
                    try
                    {
                        CallApproveDeclienMethod((int)ApprovalActionType.Approve);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }

            set
            {
                _approveTimesheetCommand = value;
            }
        }
        private ICommand _approveTimesheetCommand;
        private ICommand _openDeclinePopupCommand;
        /// <summary>
        /// Opens the decline popup
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                // Opens the decline reason popup for entries marked Decline; if none are marked,
                // CallDeclineProcess shows nothing.
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command(obj =>
                {
                    try
                    {
                        CallDeclineProcess();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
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
                // Shared by the result popup and the decline popup, so closing either one hides
                // the popover and drops the current selection.
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command(obj =>
                {
                    try
                    {
                        IsApprovePopupVisible = false;
                        // Clearing the selection and the popup content means a later approve or
                        // decline starts with nothing selected.
                        SelectedTimesheetsForApprovals.Clear();
                        ApprovePopOverConentview.Content = new ContentView();
                        // Return to the approval list only after a result was reported, and reload
                        // it there; if that page is not found the error is logged.
                        if (isBackToList)
                        {
                            AppNavigationService.GoBack();
                            // The page is looked up by that key after going back; if its binding
                            // context is not the approval list view model the cast gives null, the
                            // next line throws and the exception is logged.
                            var SowtimeSheetListVM = (AppNavigationService.GetCurrentPage("ApproveSowTimesheetList").BindingContext as ApproveSowTimesheetPageViewModel);
                            SowtimeSheetListVM.IsFromFilter = true;
                            SowtimeSheetListVM.IsReloadRequired = true;
                            SowtimeSheetListVM.LoadApproveTimesheet(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set
            {
                _closeActionPopupCommand = value;
            }
        }
        private ICommand _closeActionPopupCommand;
        public ICommand DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand ?? (_declineReasonTappedCommand = new Command(obj =>
                {
                    try
                    {
                        // The shared selection page reads SelectionList and TitleName from this
                        // view model and reports the choice through SelectedItemCommand.
                        SelectionList = CancelReasons.ToObservableCollection<DropDownItem>();
                        TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                        AppNavigationService.NavigateTo<SowTimesheetDetailPageViewModel>(new SelectionPage(), this, false);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set
            {
                _declineReasonTappedCommand = value;
            }
        }
        private ICommand _declineReasonTappedCommand;
        /// <summary>
        /// Gets or sets the command applying the selected decline reason.
        /// </summary>
        /// <value>The selected item command.</value>
        public ICommand SelectedItemCommand
        {
            get
            {
                // Runs when an item is picked on the selection page opened by
                // DeclineReasonTappedCommand, whose list and title came from SelectionList and
                // TitleName set there.
                return _selectedItemCommand ?? (_selectedItemCommand = new Command(obj =>
                {
                    try
                    {
                        var selectdItem = SelectedItem as DropDownItem;
                        // The chosen reason is written to the first decline row only, so with
                        // several rows the others keep no reason. Throws if the selection is not a
                        // DropDownItem or no rows exist, and the exception is logged.
                        DeclineReasons.FirstOrDefault().ReasonID = Convert.ToInt32(selectdItem.Value);
                        DeclineReasons.FirstOrDefault().ReasonText = selectdItem.Name;
                        // Pops the selection page, returning to this page where the decline popup
                        // still shows the rows now holding the chosen reason.
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }

            set
            {
                _selectedItemCommand = value;
            }
        }
        private ICommand _selectedItemCommand;
        private ICommand _declineProcessPopupCommand;
        public ICommand DeclineProcessPopupCommand
        {
            get
            {
                // Sends the decline after reasons are chosen. For example, with selected
                // timesheets 101 and 102 and a decline row for 101 holding reason ID 5 and a note,
                // entry 101 gets ReasonsID 5 and that note, while 102 keeps whatever it had.
                return _declineProcessPopupCommand ?? (_declineProcessPopupCommand = new Command(obj =>
                {
                    try
                    {
                        // ToList copies only the list, so the assignments below change the same
                        // entry objects held in SelectedTimesheetsForApprovals, and
                        // CallApprovePopup later sees them.
                        List<ManagerApprovalSOWTimesheet> declineProcessList = SelectedTimesheetsForApprovals.ToList();
                        foreach (var deccessReason in DeclineReasons)
                        {
                            foreach (var item in declineProcessList)
                            {
                                if (item.TimesheetID == deccessReason.PkID)
                                {
                                    item.ReasonsID = deccessReason.ReasonID;
                                    // The note, not the selected reason text, is sent as
                                    // ReasonText.
                                    item.ReasonText = deccessReason.Note;
                                }
                            }
                        }
                        // The whole copied selection is sent with the Decline action; the reason
                        // and note are present only on entries that matched a decline row by ID.
                        CallApproveDeclineServices(declineProcessList, (int)ApprovalActionType.Decline, result =>
                        {
                            this.IsBusy = false;
                            // Passing false for ISApproveMessage makes the result popup list only
                            // entries whose SelectedActionType is Decline.
                            CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
                        });
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));

            }

            set
            {
                _declineProcessPopupCommand = value;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The list page view model is optional. A null timesheet list object throws on its ID
        /// before any request is made, and the exception is logged, leaving an empty page.
        /// </summary>
        public SowTimesheetDetailPageViewModel(SOWTimesheetList sOWTimesheetListObject, SowTimesheetListPageViewModel sowTimesheetListPageVM = null)
        {
            try
            {
                sowTimesheetListPageViewModel = sowTimesheetListPageVM;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Timesheet_Details");
                // Only the ID is kept; every detail is fetched from the server by
                // GetTimeshetDetails.
                timesheetID = sOWTimesheetListObject.TimesheetID;
                // The request is answered through a callback, so the summary, tabs and footer
                // appear only when the response arrives, not when the constructor returns.
                GetTimeshetDetails();
                // The info icon starts hidden; LoadMoreInfoData turns it on only when the
                // adjustment history tab is added.
                IsVisibleNMIIcon = false;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Builds a new confirm dialog each time instead of reusing one. OK leads to
        /// ConfirmOkButtonCommand, which cancels the timesheet, while close and No only hide the
        /// dialog.
        /// </summary>
        private void OpenConfirmPopupforCancelTimesheet()
        {
            try
            {
                IsConfirmPopupVisible = true;
                ConfirmPopUpContentView = new ContentView();
                var confirmDiloagPopup = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN"),
                    CultureUtility.GetResxNameByValue("SOWTIMESHEET_CANCEL_MESSAGE"),
                    CultureUtility.GetResxNameByValue("Yes"),
                    CultureUtility.GetResxNameByValue("No"),
                    true, App.IsUSerLoggedIn);
                confirmDiloagPopup.CloseButtonCommand = CloseConfirmPopupCommand; //close popup
                confirmDiloagPopup.OkButtonCommand = ConfirmOkButtonCommand; //cancel timesheet
                confirmDiloagPopup.CancelButtonCommand = CloseConfirmPopupCommand; //close popup
                ConfirmPopUpContentView.Content = confirmDiloagPopup;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Same dialog as the cancel confirmation, but the message comes from the server response
        /// and OK resends the submit with the confirmation flag set.
        /// </summary>
        private void OpenConfirmPopupforSubmitTimesheet(string msg)
        {
            try
            {
                IsConfirmPopupVisible = true;
                ConfirmPopUpSubmitContentView = new ContentView();
                var confirmDiloagPopup = new TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("Confirm_BTN"),
                    msg,
                    CultureUtility.GetResxNameByValue("Yes"),
                    CultureUtility.GetResxNameByValue("No"),
                    true, App.IsUSerLoggedIn);
                confirmDiloagPopup.CloseButtonCommand = CloseConfirmPopupCommand; //close popup
                confirmDiloagPopup.OkButtonCommand = ConfirmSubmitButtonCommand; //submit timesheet
                confirmDiloagPopup.CancelButtonCommand = CloseConfirmPopupCommand; //close popup
                ConfirmPopUpSubmitContentView.Content = confirmDiloagPopup;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Maps a More sheet option to its action; only Edit and Cancel are handled and any other
        /// ID does nothing.
        /// </summary>
        private void PerformMoreButtonActions(int action, int index) {
            switch (action) {
                case (int)TimesheetDetailViewMoreOption.EditTimesheet:
                    HandleEditTimesheet();
                    break;
                case (int)TimesheetDetailViewMoreOption.CancelTimesheet:
                    OpenConfirmPopupforCancelTimesheet();
                    break;
            }
        }
        /// <summary>
        /// This method will call on More tab Edit button tapped
        /// **It will navitate to EditSowTimesheet page 
        /// **EditSowTimesheet page has the same view as CreateSowTimesheet
        /// **but with all info filled in from the previous Timesheet
        /// </summary>
        private void HandleEditTimesheet()
        {
            // Opens the create page in edit mode with the engagement and the full detail response.
            // If no detail has loaded yet, reading EngagementID for the constructor throws and the
            // exception is logged, so nothing opens.
            try
            {
                SelectListItem engagmentName = null;

                // The engagement ID and name are passed so the edit page opens with the engagement
                // already selected.
                engagmentName = new SelectListItem { Text = sOWTimesheetDetailModel?.EngagementName, Value = sOWTimesheetDetailModel?.EngagementID.ToString() };
                AppNavigationService.NavigateTo(new CreateSowTimesheetPageViewModel(sOWTimesheetDetailModel.EngagementID, sOWTimesheetDetailsResponse, null)
                {
                    SelectedEngagement = engagmentName,
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// This method will call on Submit/Cancel button tapped
        /// </summary>
        private void HandleCancelAndSubmitTimesheet(int timesheetStatusID, bool isNoWorkerManagerConfirmed = false)
        {
            // Sends a status change for the loaded timesheet. For example, a first submit goes out
            // with the flag false; if the server answers that confirmation is required, its
            // message opens the submit confirm popup, whose OK calls this again with Submitted and
            // true, and that second success only refreshes.
            try
            {
                // The confirm popup is hidden first, whichever dialog led here, before the busy
                // and model checks can return early.
                IsConfirmPopupVisible = false;
                if (sOWTimesheetDetailModel != null)
                {
                    // The busy check comes after the confirm popup is hidden, so a second tap
                    // while a request runs just closes the popup and sends nothing.
                    if (this.IsBusy) return;
                    this.IsBusy = true;
                    var reqData = new SubmitCancelSOWTimesheetRequest
                    {
                        TimesheetID = sOWTimesheetDetailModel.TimesheetID,
                        TimesheetStatusID = timesheetStatusID,
                        IsNoWorkerManagerConfirmed = isNoWorkerManagerConfirmed,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<SubmitCancelSOWTimesheetRequest, SubmitCancelSOWTimesheetResponse>(reqData, "SubmitCancelSOWTimesheetRequest", response =>
                    {
                        try
                        {
                            // Busy is cleared at the top of the callback so the GetTimeshetDetails
                            // calls below are not dropped by its own busy check.
                            IsBusy = false;
                            if (response.ResultSuccess)
                            {
                                // A first submit or cancel may come back asking for confirmation
                                // when no worker manager is set; the server message is then shown
                                // in a confirm popup whose OK resends the submit with the
                                // confirmation flag set.
                                if (!isNoWorkerManagerConfirmed)
                                {
                                    if (!response.IsNoWorkerManagerConfirmationRequired)
                                    {
                                        // Success without a confirmation request: the server's
                                        // message is shown before the page and list are refreshed.
                                        DialogService.InfoDailog(response.DisplayMessage, string.Empty);
                                        // Reload the detail so the footer buttons reflect the new
                                        // status, then ask the list page to reload its data.
                                        GetTimeshetDetails();
                                        //Load Reload Sow timesheet list page
                                        if (sowTimesheetListPageViewModel != null)
                                        {
                                            sowTimesheetListPageViewModel.IsFromFilter = true;
                                            sowTimesheetListPageViewModel.IsReloadRequired = true;
                                            // Reads the engagement from the response held before
                                            // the reload finishes, which is the same timesheet.
                                            sowTimesheetListPageViewModel.EngagementID = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.EngagementID;
                                            if (sowTimesheetListPageViewModel.IsFromEngagment)
                                            {
                                                sowTimesheetListPageViewModel.LoadSowTimesheet();
                                            }
                                            else
                                            {
                                                sowTimesheetListPageViewModel.LoadViewSowTimesheet();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Nothing is refreshed on this branch; the status only
                                        // changes after the user confirms and the second request
                                        // succeeds.
                                        OpenConfirmPopupforSubmitTimesheet(response.DisplayMessage);
                                    }
                                }
                                else
                                {
                                    // The confirmed path shows no info dialog, only the refresh.
                                    GetTimeshetDetails();
                                    // For refreshing the pull count after the status of timesheet is changed.
                                    if (sowTimesheetListPageViewModel != null)
                                    {
                                        sowTimesheetListPageViewModel.IsFromFilter = true;
                                        sowTimesheetListPageViewModel.IsReloadRequired = true;
                                        sowTimesheetListPageViewModel.EngagementID = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.EngagementID;
                                        if (sowTimesheetListPageViewModel.IsFromEngagment)
                                        {
                                            sowTimesheetListPageViewModel.LoadSowTimesheet();
                                        }
                                        else
                                        {
                                            sowTimesheetListPageViewModel.LoadViewSowTimesheet();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A failed result shows the server response and leaves the page as
                                // it was.
                                DialogService.ShowMessage(response, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Busy is cleared here as well as at the start of the callback so it
                            // is reset even when handling throws.
                            this.IsBusy = false;
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// This method will load the more info tabs for the fetched timesheet
        /// </summary>
        private void LoadMoreInfoData()
        {
            // Rebuilds the secondary tabs from the loaded model. For example, a track code
            // timesheet with visible history and two adjustments gets Line Items then Adjustment
            // History, and on the first load Line Items becomes the selected tab.
            try
            {
                // Cleared first because this runs on every successful reload, which would
                // otherwise append a second set of tabs.
                this.MoreInfoOptions.Clear();
                if (sOWTimesheetDetailModel.IsTrackCodeRequired)
                {
                    // Track-code timesheets show line items instead of total hours; exactly one of
                    // the two tabs is always added.
                    this.MoreInfoOptions.Add(new MoreInfoTab()
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("Line_Items"),
                        TabID = (int)TimesheetDetailViewMoreOption.LineItems,
                    });
                }
                else
                {
                    this.MoreInfoOptions.Add(new MoreInfoTab()
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("LBL_TOTALHOURS"),
                        TabID = (int)TimesheetDetailViewMoreOption.TotalHours,
                    });
                }
                // The history tab needs visibility and at least one adjustment; this throws when
                // the list is null, and the exception is logged.
                if (sOWTimesheetDetailModel.IsAdjustmentHistoryVisible && sOWTimesheetDetailModel.SOWAdjustmentList.Count > 0)
                {
                    IsVisibleNMIIcon = true;
                    this.MoreInfoOptions.Add(new MoreInfoTab()
                    {
                        IsSelectedTab = false,
                        TabCaption = CultureUtility.GetResxNameByValue("LBL_ADJUSTMENT_HISTORY_SOW_TIMESHEET"),
                        TabID = (int)TimesheetDetailViewMoreOption.AdjustmentHistory,
                    });
                }
                // Keeps the tab the user had chosen across reloads; on first load it defaults to
                // the first tab, or an empty caption when there are no tabs.
                if (this.currentTab != null)
                {
                    this.secondaryTab = this.currentTab;
                    this.SecondaryCaption = this.secondaryTab.TabCaption;
                }
                else
                {
                    this.secondaryTab = this.MoreInfoOptions.FirstOrDefault();
                    this.SecondaryCaption = this.MoreInfoOptions.Count > 0 ? this.MoreInfoOptions.FirstOrDefault().TabCaption : string.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// This will load specific data according to the specified tab ID to Detail Content view
        /// </summary>
        /// <param name="nmiOption">NMI option.</param>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                // The footer content buttons are hidden for every tab; the summary uses the
                // separate footer grid built by LoadFooterButton.
                IsFooterContentButtonsVisible = false;
                // Each tab choice builds a new view and view model from the stored response, so a
                // tab always shows the data of the last successful load.
                switch (nmiOption)
                {
                    case (int)TimesheetDetailViewMoreOption.NoMoorInfo:
                        // Reuses the scroll view filled by LoadDetailSummary rather than
                        // rebuilding it, and clears SecondaryClicked to mark the summary as
                        // active.
                        this.DetailContentView.Content = DetailScrollview;
                        SecondaryClicked = false;
                        break;
                    case (int)TimesheetDetailViewMoreOption.AdjustmentHistory:
                        // The adjustment view gets this view model, so it reads AdjustmentList
                        // from here.
                        this.DetailContentView.Content = AppNavigationService.GetContentView(this, new SowTimesheetAdjustmentPageViewModel());
                        break;
                    case (int)TimesheetDetailViewMoreOption.TotalHours:
                        this.DetailContentView.Content = AppNavigationService.GetContentView(new SowTotalHoursPageViewModel(sOWTimesheetDetailsResponse));
                        break;
                    case (int)TimesheetDetailViewMoreOption.LineItems:
                        this.DetailContentView.Content = AppNavigationService.GetContentView(new SowTimesheetLineItemPageViewModel(sOWTimesheetDetailsResponse));
                        break;
                    default:
                        // An unknown option leaves DetailContentView with whatever it showed
                        // before.
                        IsFooterContentButtonsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
        #region API Calling
        /// <summary>
        /// Get Sow TimesheetDetails
        /// </summary>
        public void GetTimeshetDetails()
        {
            // A second call while a request is in flight is dropped, so a refresh requested during
            // another call never happens.
            if (this.IsBusy) return;

            this.IsBusy = true;
            // Only the ID and logged-on user are sent; everything shown on the page comes back in
            // the response.
            var reqData = new SOWTimesheetDetailsRequest
            {
                TimesheetID = timesheetID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SOWTimesheetDetailsRequest, SOWTimesheetDetailsResponse>(reqData, "SOWTimesheetDetailsRequest", response =>
            {
                try
                {
                    // A failed response changes nothing and shows no message; the page keeps its
                    // previous content and footer.
                    if (response.ResultSuccess)
                    {
                        // Both the response and its model are stored before the layout steps
                        // below, because each of them reads these fields.
                        sOWTimesheetDetailsResponse = response;
                        sOWTimesheetDetailModel = response.SOWTimesheetDetailModel;
                        LoadMoreInfoData();
                        LoadDetailSummary();
                        // Zero shows the summary scroll view; the other views are built from the
                        // stored response when their tab is picked.
                        LoadNMIOptionsData(0);
                        // The list is replaced only when history is visible and present; otherwise
                        // the earlier list stays, since the setter ignores null.
                        if (sOWTimesheetDetailModel.IsAdjustmentHistoryVisible && sOWTimesheetDetailModel.SOWAdjustmentList != null)
                        {
                            AdjustmentList = sOWTimesheetDetailModel.SOWAdjustmentList;
                        }
                        // The footer is built last because its button choices and the button
                        // commands read the response stored above.
                        LoadFooterButton();                      
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    this.IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Rebuilds the summary from the stored model as a single-column grid of label rows. If the
        /// model is null the first label throws, the exception is logged and the scroll view keeps
        /// its old content.
        /// </summary>
        private void LoadDetailSummary()
        {
            try
            {
                // The larger bottom padding keeps the last rows clear of the footer buttons.
                this.DetailScrollview.Padding = new Thickness(22, 22, 22, 60);
                detailsContentView = new ContentView();

                // Running row index; each block adds a row definition, places its item in that
                // row, then advances.
                int gridRowFlags = 0;

                // Zero row spacing leaves the gaps between rows to the label controls' own layout.
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0
                };

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblTimesheetID = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Timesheet_ID"),
                    AutomationId = "SowTimesheetDetailPageTiemsheetValue",
                    Text = sOWTimesheetDetailModel.TimesheetID.ToString()
                };
                Grid.SetRow(lblTimesheetID, gridRowFlags);
                grid.Children.Add(lblTimesheetID);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblPeriodEnding = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Period_Ending"),
                    AutomationId = "SowTimesheetDetailPagePeriodEndingtValue",
                    Text = sOWTimesheetDetailModel.EndDate.ToString("ddd dd-MMM")
                };
                Grid.SetRow(lblPeriodEnding, gridRowFlags);
                grid.Children.Add(lblPeriodEnding);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblTimesheetStatus = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("LBL_TIMESHEETSTATUS"),
                    AutomationId = "SowTimesheetDetailPagestatusLabelValue",
                    Text = sOWTimesheetDetailModel.TimesheetStatusName
                };
                Grid.SetRow(lblTimesheetStatus, gridRowFlags);
                grid.Children.Add(lblTimesheetStatus);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblBusinessUnit = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Business_Unit"),
                    AutomationId = "SowTimesheetDetailPageBusinessUnitLabelValue",
                    Text = sOWTimesheetDetailModel.Division
                };
                Grid.SetRow(lblBusinessUnit, gridRowFlags);
                grid.Children.Add(lblBusinessUnit);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblResource = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Resource"),
                    AutomationId = "SowTimesheetDetailPageResourceLabelLabelValue",
                    Text = sOWTimesheetDetailModel.ResourceName
                };
                Grid.SetRow(lblResource, gridRowFlags);
                grid.Children.Add(lblResource);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblZCWResource = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("ZCW_Resource_Email"),
                    AutomationId = "SowTimesheetDetailPageResourceEmailLabelValue",
                    Text = sOWTimesheetDetailModel.ResourceEmail
                };
                Grid.SetRow(lblZCWResource, gridRowFlags);
                grid.Children.Add(lblZCWResource);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblDivision = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Division"),
                    AutomationId = "SowTimesheetDetailPageDivisionLabelValue",
                    Text = sOWTimesheetDetailModel.Division
                };
                Grid.SetRow(lblDivision, gridRowFlags);
                grid.Children.Add(lblDivision);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The horizontal rule style is read from the application resources; a missing key
                // throws and the summary is left unchanged.
                var rule = new BoxView { Style = (Style)Application.Current.Resources["horizontalRule"] };
                Grid.SetRow(rule, gridRowFlags);
                grid.Children.Add(rule);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblEngagementNumber = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Engagement_ID"),
                    AutomationId = "SowTimesheetDetailPageEngagementIDLabelValue",
                    Text = sOWTimesheetDetailModel.EngagementID.ToString()
                };
                Grid.SetRow(lblEngagementNumber, gridRowFlags);
                grid.Children.Add(lblEngagementNumber);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblEngagement = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Engagement"),
                    AutomationId = "SowTimesheetDetailPageEngagementLabelValue",
                    Text = sOWTimesheetDetailModel.EngagementName
                };
                Grid.SetRow(lblEngagement, gridRowFlags);
                grid.Children.Add(lblEngagement);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblEngagementStatus = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Engagement_Status"),
                    AutomationId = "SowTimesheetDetailPageEngagementStatusLabelValue",
                    Text = sOWTimesheetDetailModel.EngagementStatusName
                };
                Grid.SetRow(lblEngagementStatus, gridRowFlags);
                grid.Children.Add(lblEngagementStatus);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblEngagementOwner = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Engagement_Owner"),
                    AutomationId = "SowTimesheetDetailPageEngagementOwnerLabelValue",
                    Text = sOWTimesheetDetailModel.EngagementOwner
                };
                Grid.SetRow(lblEngagementOwner, gridRowFlags);
                grid.Children.Add(lblEngagementOwner);
                gridRowFlags++;

                // No row definition is added before this rule, so it sits in a row the grid
                // creates implicitly, sized by the grid's default instead of Auto.
                var rule1 = new BoxView { Style = (Style)Application.Current.Resources["horizontalRule"] };
                Grid.SetRow(rule1, gridRowFlags);
                grid.Children.Add(rule1);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblProvider = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("Service_Provider"),
                    AutomationId = "SowTimesheetDetailPageserviceProviderLabelValue",
                    Text = sOWTimesheetDetailModel.ServiceProviderName
                };
                Grid.SetRow(lblProvider, gridRowFlags);
                grid.Children.Add(lblProvider);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblProviderPrimaryContact = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("SOW_SERVICEPROVIDER_PRIMARY_CONTACT"),
                    AutomationId = "SowTimesheetDetailPageserviceProviderLabelValue",
                    Text = sOWTimesheetDetailModel.ServiceProviderContact
                };
                Grid.SetRow(lblProviderPrimaryContact, gridRowFlags);
                grid.Children.Add(lblProviderPrimaryContact);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblserviceInvoiceID = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("GRD_HDR_SERVICE_INVOICE_ID"),
                    AutomationId = "SowTimesheetDetailPageserviceProviderLabelValue",
                    Text = sOWTimesheetDetailModel.ServiceInvoiceID.ToString()
                };
                Grid.SetRow(lblserviceInvoiceID, gridRowFlags);
                grid.Children.Add(lblserviceInvoiceID);
                gridRowFlags++;

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var lblserviceInvoiceStatus = new SmartContentPageLabel
                {
                    Caption = CultureUtility.GetResxNameByValue("SOW_SERVICEINVOICE_STATUS"),
                    AutomationId = "SowTimesheetDetailPageserviceProviderLabelValue",
                    Text = string.IsNullOrEmpty(sOWTimesheetDetailModel.ServiceInvoiceStatus) ? 
                     string.Empty : sOWTimesheetDetailModel.ServiceInvoiceStatus
                };
                Grid.SetRow(lblserviceInvoiceStatus, gridRowFlags);
                grid.Children.Add(lblserviceInvoiceStatus);
                gridRowFlags++;

                // The grid is attached only after every row is built, so a failure partway through
                // never shows a half-built summary.
                detailsContentView.Content = grid;
                DetailScrollview.Content = detailsContentView;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Rebuilds the footer from the response flags. Column 0 always holds the Cancel button.
        /// For example, with cancel, edit and submit all visible the grid gets star, star and
        /// 2-star columns holding Cancel, More and Submit; with only cancel visible, column 1 is
        /// 2-star and holds Cancel Timesheet.
        /// </summary>
        private void LoadFooterButton()
        {
            FooterButtonsContent = new Grid();
            FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });
            SetCancelButton(0);
            // The footer is shown even when the response or its model is missing, in which case it
            // holds only the Cancel button.
            IsFooterButtonsVisible = true;
            FooterButtonsContent.ColumnSpacing = 16d;
            if (sOWTimesheetDetailsResponse != null && sOWTimesheetDetailsResponse.SOWTimesheetDetailModel != null)
            {
                // If sowTimesheetDetailResponse Model has both cancelled and edit True fill for 3 columns
                if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsCancelledVisible && sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsEditVisible)
                {
                    // A star width when Submit is also shown, leaving it the wider 2-star column;
                    // otherwise this button takes the 2-star width itself.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ? GridLength.Star : new GridLength(2, GridUnitType.Star)
                    }); SetMoreButton(1);
                }
                else if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsCancelledVisible
                    && !sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsEditVisible)
                {
                    // Cancel without edit puts a direct Cancel Timesheet button here instead of
                    // the More menu.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ? GridLength.Star : new GridLength(2, GridUnitType.Star)
                    }); SetCancelTimesheetButton(1);
                }
                else if (!sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsCancelledVisible
                    && sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsEditVisible)
                {
                    // Edit without cancel puts a direct Edit button here instead of the More menu.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ? GridLength.Star : new GridLength(2, GridUnitType.Star)

                    }); SetEditButton(1);
                }

                // if sowTimesheetDetailResponse Model has submit is True fill for 2 columns
                if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible)
                {
                    // Submit always gets a 2-star column, twice the width of a star column.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(2, GridUnitType.Star)
                    });
                    // Submit goes in column 2 when a More, Cancel Timesheet or Edit button already
                    // holds column 1, otherwise in column 1 right after the Cancel button in
                    // column 0.
                    int col = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsCancelledVisible || sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsEditVisible ? 2 : 1;
                    SetSubmittimesheetButton(col);
                }
                // The manager Decline and Approve buttons go in columns 1 and 2 and two more star
                // columns are added, so on a timesheet that also shows edit, cancel or submit
                // buttons they share columns with those buttons and the grid ends up with more
                // columns than buttons.
                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Manager && sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.TimesheetStatusID == (int)SOWTimesheetStatus.Waiting_for_Manager_Approval)
                {
                    // Both columns added here are equal star widths.
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    SetDeclineButton(1);
                    SetApproveButton(2);
                }
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Cancel leaves the page rather than cancelling the timesheet. Its command reads the
        /// stored response for the engagement ID, which is safe to read because the footer is only
        /// built after a successful load.
        /// </summary>
        private void SetCancelButton(int col)
        {
            var btnCancel = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Cancel"),
                Style = (Style)Application.Current.Resources["formPage_button"],
                Command = new Command(() =>
                {
                    try
                    {
                        // Leaving the page also reloads the list page so it reflects any change
                        // made here.
                        AppNavigationService.GoBack();
                        //Load Reload Sow timesheet list page
                        if (sowTimesheetListPageViewModel != null)
                        {
                            sowTimesheetListPageViewModel.IsFromFilter = true;
                            sowTimesheetListPageViewModel.IsReloadRequired = true;
                            sowTimesheetListPageViewModel.EngagementID = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.EngagementID;
                            if (sowTimesheetListPageViewModel.IsFromEngagment)
                            {
                                sowTimesheetListPageViewModel.LoadSowTimesheet();
                            }
                            else
                            {
                                sowTimesheetListPageViewModel.LoadViewSowTimesheet();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
            };
            Grid.SetColumn(btnCancel, col);
            this.FooterButtonsContent.Children.Add(btnCancel);
        }
        /// <summary>
        /// Used only when both cancel and edit are allowed; the button opens a sheet offering both
        /// instead of taking two footer columns.
        /// </summary>
        private void SetMoreButton(int col)
        {
            var btnMore = new Button
            {
                Text = CultureUtility.GetResxNameByValue("More"),
                Style = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ?
                (Style)Application.Current.Resources["formPage_button"] : (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = new Command(() =>
                {
                    try
                    {
                        this.IsBottomMoreInfoPopupVisible = true;
                        LoadMoreButtonBottomPopup();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
            };
            // When Submit is also shown this button takes the secondary style with a dark text
            // color, leaving Submit as the one primary button.
            if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible)
            {
                btnMore.TextColor = Color.FromHex("#444");
            }
            // Placed in the column LoadFooterButton chose; the grid's column definitions must
            // already exist for the width to apply.
            Grid.SetColumn(btnMore, col);
            this.FooterButtonsContent.Children.Add(btnMore);
        }

        /// <summary>
        /// Opens the cancel confirmation directly, the same dialog the More sheet's cancel option
        /// opens.
        /// </summary>
        private void SetCancelTimesheetButton(int col)
        {
            var btnMore = new Button
            {
                Style = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ?
                (Style)Application.Current.Resources["formPage_button"] : (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = new Command(() =>
                {
                    try
                    {
                        OpenConfirmPopupforCancelTimesheet();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
            };
            if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible)
            {
                btnMore.TextColor = Color.FromHex("#444");
            }
            btnMore.Text = CultureUtility.GetResxNameByValue("SOW_CANCEL_TIMESHEET");
            Grid.SetColumn(btnMore, col);
            this.FooterButtonsContent.Children.Add(btnMore);
        }
        /// <summary>
        /// Calls the same edit navigation as the More sheet's edit option.
        /// </summary>
        private void SetEditButton(int col)
        {
            var btnMore = new Button
            {
                Style = sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible ?
                (Style)Application.Current.Resources["formPage_button"] : (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = new Command(() =>
                {
                    try
                    {
                        HandleEditTimesheet();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
            };
            if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.IsTimesheetDetailsSubmitVisible)
            {
                btnMore.TextColor = Color.FromHex("#444");
            }
            btnMore.Text = CultureUtility.GetResxNameByValue("Btn_Edit");
            Grid.SetColumn(btnMore, col);
            this.FooterButtonsContent.Children.Add(btnMore);
        }
        /// <summary>
        /// Submit always uses the primary style, since the buttons beside it switch to the
        /// secondary style when it is present.
        /// </summary>
        private void SetSubmittimesheetButton(int col)
        {
            var btnSubmit = new Button
            {
                Text = CultureUtility.GetResxNameByValue("SOW_SUBMIT_TIMESHEET"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
                Command = new Command(() =>
                {
                    try
                    {
                        // Submit is sent only when the timesheet has at least one entry; without
                        // entries a saved timesheet, status 1, and any other status get different
                        // messages.
                        if (sOWTimesheetDetailsResponse != null && sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel != null 
                            && sOWTimesheetDetailsResponse.SOWTimesheetDetailsResponseDetailModel.Any())
                        {
                            // The first submit sends no confirmation flag, so the server can still
                            // ask for the no worker manager confirmation.
                            HandleCancelAndSubmitTimesheet((int)SOWTimesheetStatus.Submitted);
                        }
                        else
                        {
                            if (sOWTimesheetDetailsResponse.SOWTimesheetDetailModel.TimesheetStatusID == (int)SOWTimesheetStatus.Saved)
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("TIMESHEET_SAVEDSTATUS_SUBMIT_VALIDATION"), string.Empty);
                            }
                            else
                            {
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("TIMESHEET_SUBMIT_ZERO_VALIDATION"), string.Empty);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                })
            };
            Grid.SetColumn(btnSubmit, col);
            this.FooterButtonsContent.Children.Add(btnSubmit);
        }

        /// <summary>
        /// Loads the more button bottom popup.
        /// </summary>
        private void LoadMoreButtonBottomPopup() {
            // The More button exists only when both cancel and edit are allowed, so both options
            // are always offered.
            try {
                // Cleared first so repeated taps on More do not stack duplicate options.
                this.BottomMoreInfoOptions.Clear();
                this.BottomMoreInfoOptions.Add(new BottomMoreInfoOption
                {
                    Caption = CultureUtility.GetResxNameByValue("Btn_Edit"),
                    ID = (int)TimesheetDetailViewMoreOption.EditTimesheet
                });
                this.BottomMoreInfoOptions.Add(new BottomMoreInfoOption
                {
                    Caption = CultureUtility.GetResxNameByValue("SOW_CANCEL_TIMESHEET"),
                    ID = (int)TimesheetDetailViewMoreOption.CancelTimesheet
                });
            }
            catch (Exception ex) {
                LoggerService.LogException(ex);
            }
        }

        #endregion
        #region Approval Api Calling
        /// <summary>
        /// The command is the lazily created DeclineTimesheetCommand, so every rebuilt footer
        /// reuses the same command instance.
        /// </summary>
        private void SetDeclineButton(int col)
        {
            var btnDecline = new Button
            {
                Style = (Style)Application.Current.Resources["formPage_button"],
                Text = CultureUtility.GetResxNameByValue("Btn_Decline"),
            };
            btnDecline.Command = DeclineTimesheetCommand;
            btnDecline.AutomationId = "SowTimesheetDetailDeclineButton";
            btnDecline.IsEnabled = true;
            Grid.SetColumn(btnDecline, col);
            this.FooterButtonsContent.Children.Add(btnDecline);
        }
        /// <summary>
        /// Approve gets the primary style, Decline the secondary one.
        /// </summary>
        private void SetApproveButton(int col)
        {
            var acpBtn = new Button
            {
                Text = CultureUtility.GetResxNameByValue("Btn_Approve"),
                Style = (Style)Application.Current.Resources["formPage_buttonPrimary"],
            };
            acpBtn.Command = ApproveTimesheetCommand;
            acpBtn.AutomationId = "SowTimesheetDetailApproveButton";
            acpBtn.IsEnabled = true;
            Grid.SetColumn(acpBtn, col);
            this.FooterButtonsContent.Children.Add(acpBtn);
        }
        /// <summary>
        /// Entry point for both footer approval buttons. Approve goes straight to the service;
        /// Decline first fetches the reason list, which then decides between the reason popup and
        /// an immediate decline.
        /// </summary>
        private void CallApproveDeclienMethod(int actionTypeID)
        {
            // Busy is set only when something is selected, and cleared when the service call
            // completes or the decline path starts.
            if (SelectedTimesheetsForApprovals != null && SelectedTimesheetsForApprovals.Count > 0)
            {
                IsBusy = true;
                // ApprovalActionType is cast to int here and in the request, so the service
                // receives the enum's numeric value.
                if (actionTypeID == (int)ApprovalActionType.Approve)
                {
                    // Only the first selected entry gets its action type set, so approving or
                    // declining here acts on a single timesheet.
                    SelectedTimesheetsForApprovals[0].SelectedActionType = ApprovalActionType.Approve;
                    CallApproveDeclineServices(SelectedTimesheetsForApprovals.ToList(), (int)ApprovalActionType.Approve, result =>
                    {
                        this.IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), false, true);
                    });
                }
                else
                {
                    SelectedTimesheetsForApprovals[0].SelectedActionType = ApprovalActionType.Decline;
                    // Busy is cleared before fetching the decline reasons because
                    // DeclineRejectReasonList sets it again and the open-decline command is
                    // disabled while busy.
                    IsBusy = false;
                    DeclineRejectReasonList();
                }
            }
        }
        /// <summary>
        /// Wraps the approve and decline request. The caller's callback runs inside a try so a
        /// failure while building the result popup is logged and busy still clears.
        /// </summary>
        private void CallApproveDeclineServices(List<ManagerApprovalSOWTimesheet> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineSOWTimesheetsResponse> callback)
        {
            // Set here as well as by callers, so every approve or decline request marks the view
            // model busy however it was reached.
            this.IsBusy = true;
            var appOrDDecRequest = new ApproveOrDeclineSOWTimesheetsRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ActionTypeID = actionTypeID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                SOWTimesheets = approveDeclineList,
            };
            ServiceCaller.CallHostService<ApproveOrDeclineSOWTimesheetsRequest, ApproveOrDeclineSOWTimesheetsResponse>(appOrDDecRequest, "ApproveOrDeclineSOWTimesheetsRequest", r =>
            {
                try
                {
                    // Busy is cleared in finally even if the callback throws, and the error is
                    // logged.
                    callback.Invoke(r);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    this.IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Shows the result of an approve or decline. For example, with 101 and 102 marked Approve,
        /// a success list holding 101 and a failure for 102 with an error message, 101 shows as
        /// successful and 102 as failed, its title followed by the error.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineSOWTimesheetsResponse response, string title, bool hasDeclines = false, bool ISApproveMessage = true)
        {
            List<SuccessFailTimesheet> approveSuccessList = new List<SuccessFailTimesheet>();
            List<SuccessFailTimesheet> approveErrorList = new List<SuccessFailTimesheet>();
            approveSuccessList = response.SuccessTimesheet;
            approveErrorList = response.FailedTimesheet;
            // Only entries whose SelectedActionType matches the action being reported are listed,
            // so SelectedActionType must be set on the entry before the service call or it drops
            // out of the popup.
            var lastSelection = SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == (ISApproveMessage == false ? ApprovalActionType.Decline : ApprovalActionType.Approve)).ToList();

            // The popup is shown before its messages are set; the messages are assigned later onto
            // this same instance.
            TelnotraApprovalPopup telnotraApprovalPopup = new TelnotraApprovalPopup(hasDeclines, false);
            telnotraApprovalPopup.HeaderCaption = title;
            if (hasDeclines)
            {
                telnotraApprovalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            telnotraApprovalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = telnotraApprovalPopup;
            // Built per selected entry below, or from the server's result messages when nothing
            // succeeded.
            List<MessageApprove> approveMsgList = new List<MessageApprove>();
            // When nothing succeeded and the server sent result messages, only those messages are
            // shown and the pull count is not refreshed.
            if (approveSuccessList.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (ResultMessage approveError in response.ResultMessages)
                {
                    var approveMsg = new MessageApprove();
                    approveMsg.Title = approveError.Message.ToString();
                    approveMsg.IsSuccess = false;
                    approveMsgList.Add(approveMsg);
                }
                telnotraApprovalPopup.ErrorMessages = approveMsgList;
                return;
            }
            // Each marked entry starts as failed and becomes successful only when its ID appears
            // in the success list.
            foreach (var item in lastSelection)
            {
                var approveMsg = new MessageApprove
                {
                    PkID = item.TimesheetID.ToString(),
                    Title = item.TimesheetDispaly,
                    IsSuccess = false
                };
                foreach (var scs in approveSuccessList)
                {
                    // Any success or failure entry in the response marks the outcome as final, so
                    // closing the popup later returns to the approval list and reloads it.
                    isBackToList = true;
                    // Server IDs are strings, so the local integer ID is formatted before
                    // comparing.
                    if (scs.TimesheetID == item.TimesheetID.ToString())
                    {
                        approveMsg.IsSuccess = true;
                    }
                }
                foreach (var err in approveErrorList)
                {
                    isBackToList = true;
                    if (err.TimesheetID == item.TimesheetID.ToString())
                    {
                        // A failure overrides an earlier success match for the same timesheet and
                        // appends the server error to the title, as "Title : error".
                        approveMsg.IsSuccess = false;
                        approveMsg.Title = approveMsg.Title + " : " + err.ErrorMessage;
                    }
                }
                // One message is added for every marked entry, including ones the response does
                // not mention, which stay marked as failed.
                approveMsgList.Add(approveMsg);

            }
            telnotraApprovalPopup.SuccessMessages = approveMsgList;
            // Refreshes the count for the time module only after an outcome per timesheet has been
            // listed.
            RefreshPullCount((int)Common.Enums.EngagementModuleTitle.MyTime);
        }
        private void CallDeclineProcess()
        {
            // One decline row is built per rejected timesheet, keyed by TimesheetID so
            // DeclineProcessPopupCommand can copy the chosen reason back onto the matching entry.
            var declineProcessList = SelectedTimesheetsForApprovals.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
            if (declineProcessList.Any())
            {
                // A new collection replaces earlier rows, so reasons chosen for a previous decline
                // do not carry over.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var item in declineProcessList)
                {
                    DeclineReasons.Add(new DeclineReason { PkID = item.TimesheetID, Title = item.TimesheetDispaly });
                }
                // The decline popup reuses the same popover as the result popup, replacing
                // whatever it showed.
                IsApprovePopupVisible = true;
                var declinePopup = new TelnotraDeclinePopup(true)
                {
                    DeclineReasons = this.DeclineReasons,
                    DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                    DeclineProccessCommand = DeclineProcessPopupCommand,
                    CloseActionPopupCommand = CloseActionPopupCommand
                };
                ApprovePopOverConentview.Content = declinePopup;
            }
        }
        /// <summary>
        /// Fetches the client's decline reasons before any decline is sent. The popup opened from
        /// the callback starts while busy is still set, and the finally clears it afterwards.
        /// </summary>
        private void DeclineRejectReasonList()
        {
            IsBusy = true;
            var declineRejectListrequest = new TimesheetDeclineReasonRequest
            {
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser,
            };
            ServiceCaller.CallHostService<TimesheetDeclineReasonRequest, TimesheetDeclineReasonResponse>(declineRejectListrequest, "GetTimesheetRejectReasonDropDownRequest", response =>
            {
                try
                {
                    // With reasons available the decline popup asks for one per timesheet; with
                    // none the decline is sent straight away without a reason.
                    if (response.RejectionReasonDropDown.DropDownItemList.Any())
                    {
                        // Only Name and Value are copied; this list is what
                        // DeclineReasonTappedCommand shows on the selection page.
                        CancelReasons = new List<DropDownItem>();
                        foreach (var declineReason in response.RejectionReasonDropDown.DropDownItemList)
                        {
                            CancelReasons.Add(new DropDownItem
                            {
                                Name = declineReason.Name,
                                Value = declineReason.Value
                            });
                        }
                        CallDeclineProcess();
                    }
                    else
                    {
                        // No reasons for this client means the decline goes out at once, without
                        // any popup.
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
        /// <summary>
        /// Declines the process when zero reason.
        /// </summary>
        private void CallDeclineProcessWhenZeroReason()
        {
            // Sends every selected timesheet as a decline with no reason.
            CallApproveDeclineServices(SelectedTimesheetsForApprovals.ToList(), (int)ApprovalActionType.Decline, result =>
            {
                // Busy is not cleared in this callback; CallApproveDeclineServices clears it in
                // its finally block.
                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), false, false);
            });
        }
        #endregion
    }
}
