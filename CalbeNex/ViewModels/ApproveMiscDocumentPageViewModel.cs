/*
 * Shows a pageable list of miscellaneous documents that are pending approval, lets the user mark
 * single documents or all of them for approve or decline, and sends those decisions to the host
 * service. LoadMiscDocuments fetches pages of ten through ServiceCaller, merges them into
 * tempMiscDocsApprovals and republishes MiscDocsApprovals; the filter, push and reload flags
 * decide whether it appends or starts again at offset zero. Marks are kept in
 * SelectedApproveOrDeclineMiscDocuments by SelectMiscDocToPerformAction.
 * PerformApprovesAndDeclines sends approvals first and shows a result popup, while declines first
 * load reason lists, then show a decline popup, and DeclineProcessCommand submits them. IsBusy is
 * raised around each service call, and every command's can-execute predicate checks it except
 * SearchCommand's.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Approval screen state for one document type, given by miscDetailType; list paging, popups
    /// and busy handling come from the base class.
    /// </summary>
    public class ApproveMiscDocumentPageViewModel : BaseApproveListViewModel
    {
        #region Fields

        /// <summary>
        /// Copied from the last decline-reasons response. It is passed both to the decline popup
        /// and to each approve or decline request, so it stays false until reasons have been loaded
        /// once.
        /// </summary>
        private bool isDeclineReasonsAvailable = false;
        /// <summary>
        /// Document type name sent as ItemName on every list request and used to build each filter
        /// view model.
        /// </summary>
        string miscDetailType = string.Empty;
        /// <summary>
        /// Running list that receives every page. Each page is added here first and skipped if its
        /// MiscDocID is already present, then the whole list is copied into MiscDocsApprovals so
        /// the bound collection is replaced rather than appended to.
        /// </summary>
        private List<MiscDocumentInfo> tempMiscDocsApprovals = new List<MiscDocumentInfo>();

        #endregion

        #region Constructor
        /// <summary>
        /// A push notification passes isFromPush with the id of one document, so the first load
        /// asks only for that document; otherwise miscDocId is ignored.
        /// </summary>
        public ApproveMiscDocumentPageViewModel(bool isFromPush = false, int miscDocId = 0, string miscDetailTypevalue = "Credit Memo")
        {
            try
            {
                // Supplier types 2 and 4 see the credit-memo header and all others see the rebates
                // header; the documents loaded are chosen by miscDetailType, not by this check.
                DetailPageHeader = (App.UserSession.CurrentUserInfo.SupplierTypeID == 2
                        || App.UserSession.CurrentUserInfo.SupplierTypeID == 4)
                        ? CultureUtility.GetResxNameByValue("Approve_Credit_Memos")
                        : CultureUtility.GetResxNameByValue("Approve_Rebates");

                IsVisibleNoRecords = false;
                IsAllSelected = false;
                miscDetailType = miscDetailTypevalue;
                IsFromPush = isFromPush;
                // The filter must exist before the first load, because LoadMiscDocuments reads its
                // sort and document fields even when no filter was applied.
                FilterMiscDocumentVM = new FilterMiscDocumentPageViewModel(miscDetailType);
                // The id is stored in the filter as text so the first load can send it as
                // MiscDocID; LoadMiscDocuments then clears IsFromPush so later pages are not
                // limited to it.
                if (isFromPush)
                {
                    FilterMiscDocumentVM.MiscDocument = Convert.ToString(miscDocId);
                    FilterMiscDocumentVM.MiscDocumentValue = Convert.ToString(miscDocId);
                }
                // Starts the first page request in the constructor; the list fills in when the
                // service callback runs.
                LoadMiscDocuments();
                // Bound to the list's threshold event to load the next page; isFromLoadMore stops
                // LoadMiscDocuments from setting ItemTreshold back to 1.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    LoadMiscDocuments(true);
                }, (_) => !IsBusy);
            }
            catch (Exception ex)
            {
                // A failure while building the view model is logged, and the page stays with
                // whatever state was set before the exception.
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Properties

        FilterMiscDocumentPageViewModel filterMiscDocumentVM;
        public FilterMiscDocumentPageViewModel FilterMiscDocumentVM
        {
            get
            {
                // Created on first read if nothing has been assigned, so bindings never get null;
                // ResetCommand replaces it with a fresh instance.
                return filterMiscDocumentVM ?? (filterMiscDocumentVM = new FilterMiscDocumentPageViewModel(miscDetailType));
            }
            set
            {
                SetProperty(ref filterMiscDocumentVM, value, nameof(FilterMiscDocumentVM));
            }
        }

        bool _allSelected;

        /// <summary>
        /// Raises change notification like the other bound properties, while the popup and
        /// selection logic below use IsAllSelected.
        /// </summary>
        public bool AllSelected
        {
            get { return _allSelected; }
            set { SetProperty(ref _allSelected, value, nameof(AllSelected)); }
        }

        bool _isFromPush;
        /// <summary>
        /// Marks that the next load should ask only for the pushed document id; LoadMiscDocuments
        /// clears it after building that request.
        /// </summary>
        public bool IsFromPush
        {
            get { return _isFromPush; }
            // Assigned directly without SetProperty, so bindings are not told when it changes.
            set { _isFromPush = value; }
        }

        bool _isForCreditMemo;

        public bool IsForCreditMemo
        {
            get { return _isForCreditMemo; }
            set { SetProperty(ref _isForCreditMemo, value, nameof(IsForCreditMemo)); }
        }

        ObservableCollection<MiscDocumentInfo> _miscDocsApprovals;

        public ObservableCollection<MiscDocumentInfo> MiscDocsApprovals
        {
            // Created lazily so Count and Any checks in LoadMiscDocuments never meet null.
            get { return _miscDocsApprovals ?? (_miscDocsApprovals = new ObservableCollection<MiscDocumentInfo>()); }
            set { SetProperty(ref _miscDocsApprovals, value, nameof(MiscDocsApprovals)); }
        }

        MiscDocumentInfo _selectedMiscDocument;
        public MiscDocumentInfo SelectedMiscDocument
        {
            // Reads never return null: an empty MiscDocumentInfo is made on demand, so after
            // OpenActionPopupCommand sets null the next read gives a blank document whose
            // MiscDocID is the type's default.
            get { return _selectedMiscDocument ?? (_selectedMiscDocument = new MiscDocumentInfo()); }
            set { SetProperty(ref _selectedMiscDocument, value, nameof(SelectedMiscDocument)); }
        }

        DeclineReason _selectedDeclineItem;

        /// <summary>
        /// The decline reason row the user is editing; SelectedItemCommand writes the chosen reason
        /// id and text into it.
        /// </summary>
        public DeclineReason SelectedDeclineItem
        {
            get { return _selectedDeclineItem ?? (_selectedDeclineItem = new DeclineReason()); }

            set
            {
                // Null assignments are ignored, so a failed cast in DeclineReasonTappedCommand
                // keeps the previous row selected.
                if (value != null)
                    SetProperty(ref _selectedDeclineItem, value, nameof(SelectedDeclineItem));
            }
        }


        /// <summary>
        /// Decisions made so far, with one MiscDoc per document id when chosen one at a time.
        /// PerformApprovesAndDeclines splits it by action type, and CallApprovePopup and
        /// DeclineProcessCommand read it again when their service calls return.
        /// </summary>
        private ObservableCollection<MiscDoc> _selectedApproveOrDeclineMiscDocuments;

        public ObservableCollection<MiscDoc> SelectedApproveOrDeclineMiscDocuments
        {
            get { return _selectedApproveOrDeclineMiscDocuments ?? (_selectedApproveOrDeclineMiscDocuments = new ObservableCollection<MiscDoc>()); }
            set { SetProperty(ref _selectedApproveOrDeclineMiscDocuments, value, nameof(SelectedApproveOrDeclineMiscDocuments)); }
        }

        #endregion

        #region Commands

        ICommand _detailPageNavigationCommand;
        /// <summary>
        /// Row tap: the tapped document becomes SelectedMiscDocument and all-select mode is
        /// cleared.
        /// </summary>
        public ICommand DetailPageNavigationCommand
        {
            get
            {
                return _detailPageNavigationCommand ??
                (_detailPageNavigationCommand = new Command<MiscDocumentInfo>((obj) =>
                {
                    try
                    {
                        IsAllSelected = false;
                        SelectedMiscDocument = obj;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _detailPageNavigationCommand = value; }
        }

        ICommand _applyActionDecisionCommand;

        /// <summary>
        /// Sends the collected decisions; the work is in PerformApprovesAndDeclines.
        /// </summary>
        public ICommand ApplyActionDecisionCommand
        {
            get
            {
                return _applyActionDecisionCommand ?? (_applyActionDecisionCommand = new Command((obj) =>
                {
                    try
                    {
                        PerformApprovesAndDeclines();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _applyActionDecisionCommand = value;
            }
        }

        ICommand _openActionPopupCommand;

        /// <summary>
        /// Opens the action chooser for every loaded document at once.
        /// </summary>
        public ICommand OpenActionPopupCommand
        {
            get
            {
                return _openActionPopupCommand ?? (_openActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        // IsAllSelected must be set before the popup opens, because
                        // SelectMiscDocToPerformAction reads it to decide between one document and
                        // the whole list.
                        IsAllSelected = true;
                        SelectedMiscDocument = null;
                        IsActionPopupVisible = true;
                        ShowActionPopup();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _openActionPopupCommand = value;
            }
        }


        ICommand _applyActionCommand;

        /// <summary>
        /// Receives the action picked in the chooser popup, which ShowActionPopup wires to this
        /// command.
        /// </summary>
        public ICommand ApplyActionCommand
        {
            get
            {
                return _applyActionCommand ??
                    (_applyActionCommand = new Command<ApprovalActionType>((selectedActionType) =>
                   {
                       try
                       {
                           // The chooser is hidden before the selection changes so the popup
                           // closes even if applying the action throws.
                           IsActionPopupVisible = false;
                           SelectMiscDocToPerformAction(selectedActionType);
                       }
                       catch (Exception ex)
                       {
                           LoggerService.LogException(ex);
                       }
                   }, (_) => !IsBusy));
            }
            set
            {
                _applyActionCommand = value;
            }
        }

        ICommand _setDecisionCommand;

        /// <summary>
        /// Per-row action button: opens the same chooser as OpenActionPopupCommand but in
        /// single-document mode for the given row.
        /// </summary>
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ??
                     (_setDecisionCommand = new Command<MiscDocumentInfo>((selectedDoc) =>
                     {
                         IsAllSelected = false;
                         SelectedMiscDocument = selectedDoc;
                         IsActionPopupVisible = true;
                         ShowActionPopup();
                     }, (_) => !IsBusy));
            }
            set
            {
                _setDecisionCommand = value;
            }
        }

        ICommand _openDeclinePopupCommand;

        /// <summary>
        /// Used by the approval result popup when approvals and declines were both chosen, so
        /// declines continue after the approvals have been reported.
        /// </summary>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((obj) =>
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
                _openDeclinePopupCommand = value;
            }
        }

        ICommand _closeActionPopupCommand;

        /// <summary>
        /// Closes any of the approve, decline or chooser popups and discards all pending decisions.
        /// </summary>
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        IsApprovePopupVisible = false;
                        IsActionPopupVisible = false;
                        IsVisibleApplyDecision = false;
                        // Clearing the decision list here means a later apply sends nothing until
                        // new actions are chosen.
                        SelectedApproveOrDeclineMiscDocuments.Clear();
                        // ToObservableCollection forces the lazy Select, so each row's
                        // SelectedImageSource really becomes None; the new collection itself is
                        // thrown away.
                        MiscDocsApprovals.Select(c => { c.SelectedImageSource = ApprovalActionType.None; return c; }).ToObservableCollection();
                        // IsReloadRequired is set by CallApprovePopup after a service result;
                        // IsFromFilter makes the reload restart at offset zero so documents
                        // already handled drop out of the list.
                        if (IsReloadRequired)
                        {
                            IsFromFilter = true;
                            LoadMiscDocuments();
                        }
                        // Swaps in an empty view so the old result or decline popup is not shown
                        // again next time.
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
                _closeActionPopupCommand = value;
            }
        }

        ICommand _declineProcessCommand;
        /// <summary>
        /// Submit button of the decline popup. It copies each reason row's note and reason id onto
        /// the matching pending decline by MiscDocID, then sends all declines in one request.
        /// </summary>
        public ICommand DeclineProcessCommand
        {
            get
            {
                return _declineProcessCommand ?? (_declineProcessCommand = new Command((obj) =>
                {
                    try
                    {
                        // Only declines are taken; approvals in the same list were already sent by
                        // PerformApprovesAndDeclines.
                        List<MiscDoc> declineDocs = SelectedApproveOrDeclineMiscDocuments.Where(item => (item.SelectedActionType == ApprovalActionType.Decline)).ToList();
                        // Nested loop matching rows to documents: with 3 reasons and 3 declines, 9
                        // comparisons fill each document from the row with the same id, and a
                        // document without a matching row keeps its existing Note and
                        // RejectionReasonID.
                        foreach (var Item in DeclineReasons)
                        {
                            foreach (var doc in declineDocs)
                            {
                                if (doc.MiscDocID == Item.PkID)
                                {
                                    doc.Note = Item.Note;
                                    doc.RejectionReasonID = Item.ReasonID;
                                }
                            }
                        }
                        // Declines pass action type 2 where approvals pass 1. hasApprovals false
                        // makes CallApprovePopup list the Decline-marked documents instead.
                        CallApproveDeclineServices(declineDocs, 2, (result) =>
                        {
                            IsBusy = false;
                            CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Decline"), hasApprovals: false);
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
                _declineProcessCommand = value;
            }
        }


        Command<object> _declineReasonTappedCommand;
        /// <summary>
        /// Tapping a decline row opens the shared selection page listing CancelReasons; this view
        /// model is passed as its context, so the choice comes back through SelectedItem and
        /// SelectedItemCommand.
        /// </summary>
        public Command<object> DeclineReasonTappedCommand
        {
            get
            {
                return _declineReasonTappedCommand
                    ?? (_declineReasonTappedCommand = new Command<object>((selectedDeclineItem) =>
                     {
                         try
                         {
                             // The tapped row is remembered so SelectedItemCommand knows which row
                             // gets the chosen reason.
                             SelectedDeclineItem = (selectedDeclineItem as DeclineReason);
                             // CancelReasons is filled by DeclineRejectReasonList; it is copied
                             // here into the selection list the page shows.
                             SelectionList = CancelReasons.ToObservableCollection();
                             TitleName = CultureUtility.GetResxNameByValue("Decline_Reason");
                             AppNavigationService.NavigateTo(new SelectionPage(), this);
                         }
                         catch (Exception ex)
                         {
                             LoggerService.LogException(ex);
                         }
                     }, (_) => !IsBusy));
            }
            set
            {
                _declineReasonTappedCommand = value;
            }
        }

        ICommand _selectedItemCommand;

        /// <summary>
        /// Runs when a reason is picked on the selection page; it writes the reason into the
        /// remembered decline row and navigates back to the decline popup.
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // If SelectedItem is not a DropDownItem the cast gives null and the next
                        // line throws, which the catch below logs, so the page stays open.
                        SelectedCancelReason = SelectedItem as DropDownItem;
                        // The drop-down Value is text and becomes the numeric ReasonID sent later
                        // by DeclineProcessCommand.
                        SelectedDeclineItem.ReasonID = Convert.ToInt32(SelectedCancelReason.Value);
                        SelectedDeclineItem.ReasonText = SelectedCancelReason.Name;
                        AppNavigationService.GoBack();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _selectedItemCommand = value;
            }
        }

        Command _searchCommand;
        /// <summary>
        /// Opens the filter page with FilterMiscDocumentVM; ApplyCommand and ResetCommand then work
        /// on that instance. It has no busy check.
        /// </summary>
        public Command SearchCommand
        {
            get
            {
                return _searchCommand
                    ?? (_searchCommand = new Command(() =>
                    {
                        try
                        {
                            // This view model is passed together with the filter so the filter
                            // page can bind this view model's ApplyCommand and ResetCommand.
                            AppNavigationService.NavigateTo(this, FilterMiscDocumentVM);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                    }));
            }
            set
            {
                _searchCommand = value;
            }
        }

        ICommand _resetCommand;
        /// <summary>
        /// Clears the filter by replacing it with a new filter view model for the same document
        /// type; the list is not reloaded until ApplyCommand runs.
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        FilterMiscDocumentVM = new FilterMiscDocumentPageViewModel(miscDetailType, true);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set
            {
                _resetCommand = value;
            }
        }

        ICommand _applyCommand;

        /// <summary>
        /// Validates the filter ranges, then reloads from the first page with the filter and
        /// returns to the list.
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string error = string.Empty;
                        // Checks that each minimum does not exceed its maximum, for dates and for
                        // pay amounts, and only when both ends of a range are filled.
                        if (CheckValidation(out error))
                        {
                            // IsFromFilter makes LoadMiscDocuments use offset zero and send the
                            // filter fields instead of the default pending-approval status.
                            IsFromFilter = true;
                            // The list is emptied first so LoadMiscDocuments does not take its
                            // early exit for a list that is already complete.
                            MiscDocsApprovals = new ObservableCollection<MiscDocumentInfo>();

                            LoadMiscDocuments();

                            // Navigates back right after starting the request; the list fills in
                            // when the response arrives.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            // Shows the validation message and stays on the filter page without
                            // reloading.
                            DialogService.InfoDailog(error);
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
                _applyCommand = value;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the paged.
        /// </summary>
        public void LoadMiscDocuments(bool isFromLoadMore = false)
        {
            // Calls made while a request is running are dropped; the busy flag is cleared in the
            // response callback or on the no-request paths below.
            if (IsBusy) return;
            IsBusy = true;
            // Nothing left to fetch. For example with 25 loaded and RecordCount 25, ItemTreshold
            // becomes -1, which stops further threshold loads.
            if (MiscDocsApprovals.Any() && MiscDocsApprovals.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                // Paging stays off until a later non-load-more call sets ItemTreshold back to 1.
                ItemTreshold = -1;
                return;
            }
            else
            {
                // A request is sent when the list is empty, more records exist on the server, or a
                // filter must be applied; any other case just clears IsBusy.
                if (MiscDocsApprovals.Count <= 0 || MiscDocsApprovals.Count < RecordCount || IsFromFilter)
                {
                    // A fresh or filtered load turns threshold paging back on; load-more calls
                    // leave the threshold as it is.
                    if (!isFromLoadMore)
                        ItemTreshold = 1;

                    // Offset is the count already loaded, so with 20 loaded and PageSize 10 the
                    // next request asks for records 21 to 30. A filter starts again at offset
                    // zero, and by default only pending-approval documents are asked for.
                    var request = new FilterVendorMiscDocumentRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10,
                        VendorID = App.UserSession.CurrentUserInfo.VendorID,
                        SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID,
                        Offset = IsFromFilter ? 0 : MiscDocsApprovals.Count,
                        MiscDocStatusID = Convert.ToString((int)MiscDocStatusType.PendingApproval)
                    };
                    // A push load asks only for the pushed document; the flag is cleared so
                    // following loads are not limited to it.
                    if (IsFromPush)
                    {
                        request.MiscDocID = FilterMiscDocumentVM.MiscDocumentValue;
                        IsFromPush = false;
                    }
                    // A filtered load clears pending decisions and both lists before asking again,
                    // so decisions on documents no longer shown are not kept.
                    if (IsFromFilter)
                    {
                        SelectedApproveOrDeclineMiscDocuments.Clear();
                        MiscDocsApprovals = new ObservableCollection<MiscDocumentInfo>();
                        tempMiscDocsApprovals = new List<MiscDocumentInfo>();
                        IsFromFilter = false;
                        // A status filter applies only when its text and selected item are both
                        // set; without one, an empty status is sent rather than the
                        // pending-approval default.
                        if (!string.IsNullOrEmpty(FilterMiscDocumentVM.MiscDocStatus) && FilterMiscDocumentVM.SelectedMiscDocStatus != null)
                        {
                            request.MiscDocStatusID = FilterMiscDocumentVM.MiscDocStatusValue;
                        }
                        else
                            request.MiscDocStatusID = string.Empty;

                        if (!string.IsNullOrEmpty(FilterMiscDocumentVM.MiscDocument) && FilterMiscDocumentVM.SelectedMiscDocument != null)
                        {
                            request.MiscDocID = FilterMiscDocumentVM.MiscDocumentValue;
                        }

                        // Date bounds are converted with CultureUtility.GetDateValueInEnglish; an
                        // empty bound is sent as null.
                        if (FilterMiscDocumentVM.MinCreatedDt != null && !string.IsNullOrEmpty(FilterMiscDocumentVM.MinCreatedDt))
                        {
                            request.MinCreateDt = CultureUtility.GetDateValueInEnglish(FilterMiscDocumentVM.MinCreatedDt);
                        }
                        else
                            request.MinCreateDt = null;

                        if (FilterMiscDocumentVM.MaxCreatedDt != null && !string.IsNullOrEmpty(FilterMiscDocumentVM.MaxCreatedDt))
                        {
                            request.MaxCreateDt = CultureUtility.GetDateValueInEnglish(FilterMiscDocumentVM.MaxCreatedDt);
                        }
                        else
                            request.MaxCreateDt = null;

                        if (FilterMiscDocumentVM.MinPayAmount != null && !string.IsNullOrEmpty(FilterMiscDocumentVM.MinPayAmount))
                        {
                            // Amounts are parsed with Convert.ToDecimal under the current culture;
                            // ApplyCommand has already checked the min and max order.
                            request.MinPayAmount = Convert.ToDecimal(FilterMiscDocumentVM.MinPayAmount);
                        }
                        else
                            request.MinPayAmount = null;

                        if (FilterMiscDocumentVM.MaxPayAmount != null && !string.IsNullOrEmpty(FilterMiscDocumentVM.MaxPayAmount))
                        {
                            request.MaxPayAmount = Convert.ToDecimal(FilterMiscDocumentVM.MaxPayAmount);
                        }
                        else
                            request.MaxPayAmount = null;
                    }
                    // Document type and sort settings are sent on every load, filtered or not, so
                    // each page keeps the same order.
                    request.ItemName = miscDetailType;
                    // Null or empty SortBy becomes an empty column name; any other value is sent
                    // unchanged.
                    request.SortColumnName = string.IsNullOrEmpty(FilterMiscDocumentVM.SortBy) ? "" : FilterMiscDocumentVM.SortBy != null ? FilterMiscDocumentVM.SortBy : string.Empty;
                    request.IsSortInAscendingOrder = FilterMiscDocumentVM.IsSortInAscendingOrder;
                    // The host call is asynchronous, so the list changes only inside this
                    // callback.
                    ServiceCaller.CallHostService<FilterVendorMiscDocumentRequest, VendorMiscDocumentResponse>(request, "FilterVendorMiscDocumentRequest", (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // RecordCount is the server's total for the query; the checks at
                                // the top of LoadMiscDocuments compare it with the loaded count to
                                // stop paging.
                                RecordCount = response.RecordCount;
                                // The filter branch above already reset these lists; this reset
                                // applies only if IsFromFilter is true again when the response
                                // arrives.
                                if (IsFromFilter)
                                {
                                    IsFromFilter = false;
                                    tempMiscDocsApprovals = new List<MiscDocumentInfo>();
                                    MiscDocsApprovals.Clear();
                                    IsVisibleApplyDecision = false;
                                }

                                foreach (var item in response.VendorMiscDocuments)
                                {
                                    // The decision buttons are shown only for documents that are
                                    // still pending approval, for example when a status filter
                                    // returns other statuses as well.
                                    item.IsShowApproveDeclineDecesionSection = item.MiscDocStatusID == (int)MiscDocStatusType.PendingApproval;
                                    // Documents already in the running list are skipped, so pages
                                    // that overlap keep one row per MiscDocID.
                                    if (!tempMiscDocsApprovals.Any(p => p.MiscDocID == item.MiscDocID))
                                    {
                                        // Display text joins amount and currency, for example
                                        // 150.50 and USD give "150.50 USD"; the decimal is
                                        // formatted in the current culture.
                                        item.PayCurrencyString = item.PayAmount.ToString() + " " + item.PayCurrencyCode;
                                        item.IsServiceProvider = App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.ServiceProvider
                                            || App.UserSession.CurrentUserInfo.SupplierTypeID == (int)SupplierType.PayAgentServiceProvider;
                                        tempMiscDocsApprovals.Add(item);
                                    }
                                }
                                // The bound collection is replaced with a copy of the whole
                                // running list, so the view sees one new collection per page.
                                MiscDocsApprovals = tempMiscDocsApprovals.ToObservableCollection();
                                // A successful load means the list reflects the latest approval
                                // results, so closing a popup need not reload again.
                                IsReloadRequired = false;
                            }
                            else
                                DialogService.ShowMessage(response, string.Empty);

                            // An empty result or a failed response with RecordCount still zero
                            // shows the no-records state.
                            IsVisibleNoRecords = RecordCount == 0 ? true : false;
                            return;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Busy is cleared whether the callback succeeds, fails or throws, so
                            // commands become usable again.
                            IsBusy = false;
                        }
                    });
                }
                else
                    IsBusy = false;
            }
            return;
        }

        /// <summary>
        /// Returns false with the message set when ValidateMaxMin reports an error; an exception
        /// inside is logged and leaves the data counted as valid.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            bool isDataValid = true;
            string usererror = string.Empty;
            try
            {
                // The true argument marks the date comparison and the false argument below marks
                // the amount comparison.
                if (!string.IsNullOrEmpty(FilterMiscDocumentVM.MinCreatedDt) && !string.IsNullOrEmpty(FilterMiscDocumentVM.MaxCreatedDt))
                    EntryTextValidation.ValidateMaxMin(FilterMiscDocumentVM.MinCreatedDt, FilterMiscDocumentVM.MaxCreatedDt, true, out usererror);

                if (!string.IsNullOrEmpty(FilterMiscDocumentVM.MinPayAmount) && !string.IsNullOrEmpty(FilterMiscDocumentVM.MaxPayAmount))
                    EntryTextValidation.ValidateMaxMin(FilterMiscDocumentVM.MinPayAmount, FilterMiscDocumentVM.MaxPayAmount, false, out usererror);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }

            // Only a non-empty message marks the data invalid, so empty or one-sided ranges always
            // pass.
            error = usererror;
            if (!string.IsNullOrEmpty(error))
            {
                isDataValid = false;
            }
            return isDataValid;
        }

        /// <summary>
        /// Records the chosen action for the current row or, in all-select mode, for every loaded
        /// row, and keeps the row icons in step with the pending list.
        /// </summary>
        private void SelectMiscDocToPerformAction(ApprovalActionType actionType)
        {
            // Single mode acts on SelectedMiscDocument, which SetDecisionCommand set to the row
            // whose action button was tapped.
            if (IsAllSelected == false)
            {
                // ToObservableCollection only forces the lazy Select so the icon changes; the
                // returned collection is not used.
                MiscDocsApprovals.Where(x => x.MiscDocID == SelectedMiscDocument.MiscDocID)
                                          .Select(c => { c.SelectedImageSource = actionType; return c; }).ToObservableCollection();

                // At most one pending entry exists per document id in single mode, because an
                // existing entry is updated instead of added again.
                MiscDoc doc = SelectedApproveOrDeclineMiscDocuments.Where(x => x.MiscDocID == SelectedMiscDocument.MiscDocID).FirstOrDefault();
                // Approve or Decline adds or updates the entry; None removes it, which undoes an
                // earlier choice for that row.
                if (actionType != ApprovalActionType.None)
                {
                    // The title, for example "Credit Memo .. 42", is what the approval and decline
                    // popups show for this document.
                    if (doc == null)
                        SelectedApproveOrDeclineMiscDocuments.Add(new MiscDoc()
                        {
                            MiscDocID = SelectedMiscDocument.MiscDocID,
                            SelectedActionType = actionType,
                            Title = SelectedMiscDocument.ItemName + " .. " + SelectedMiscDocument.MiscDocID.ToString()
                        });
                    else
                        doc.SelectedActionType = actionType;
                }
                else
                {
                    if (doc != null)
                        SelectedApproveOrDeclineMiscDocuments.Remove(doc);
                    doc = null;
                }
            }
            else
            {
                // All-select mode rebuilds the pending list from scratch, so earlier per-row
                // choices are replaced by the single action for every loaded row.
                MiscDocsApprovals.Select(c => { c.SelectedImageSource = actionType; return c; }).ToObservableCollection();
                // With None the list stays empty, which undoes every choice.
                SelectedApproveOrDeclineMiscDocuments.Clear();
                if (actionType != ApprovalActionType.None)
                {
                    foreach (var item in MiscDocsApprovals)
                    {
                        SelectedApproveOrDeclineMiscDocuments.Add(new MiscDoc()
                        {
                            MiscDocID = item.MiscDocID,
                            SelectedActionType = actionType,
                            Title = item.ItemName + " .. " + item.MiscDocID.ToString()
                        });
                    }
                }
                // All-select mode ends after one use, so the next row action works on a single
                // document again.
                IsAllSelected = false;
            }
            // The apply button is shown only while at least one decision is pending.
            IsVisibleApplyDecision = SelectedApproveOrDeclineMiscDocuments.Any();
        }

        /// <summary>
        /// Builds the action chooser view once and keeps it in ActionSelectionPopupContent; later
        /// calls reuse it, and its binding follows IsAllSelected.
        /// </summary>
        void ShowActionPopup()
        {
            if (ActionSelectionPopupContent == null)
            {
                var selectionView = new TelnotraActionSelectionPopup(false, true);
                // The binding keeps the chooser's all-select state in step with this view model.
                selectionView.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding(nameof(IsAllSelected)));
                // Picks in the chooser come back through ApplyActionCommand to
                // SelectMiscDocToPerformAction.
                selectionView.ApplyActionCommand = ApplyActionCommand;
                var contentView = new ContentView
                {
                    Content = selectionView,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ActionSelectionPopupContent = contentView;
            }
        }

        /// <summary>
        /// Splits pending decisions by action. Approvals are sent first and declines wait for the
        /// decline popup, which is reached through the result popup's decline button or directly
        /// when there are only declines.
        /// </summary>
        void PerformApprovesAndDeclines()
        {
            try
            {
                // Busy is raised before the service calls; with an empty pending list nothing
                // resets it here.
                IsBusy = true;
                if (SelectedApproveOrDeclineMiscDocuments != null && SelectedApproveOrDeclineMiscDocuments.Count > 0)
                {
                    // Both lists are filtered from the same pending collection; entries with any
                    // other action type are ignored.
                    List<MiscDoc> approveDocs = SelectedApproveOrDeclineMiscDocuments.Where(item => (item.SelectedActionType == ApprovalActionType.Approve)).ToList();
                    List<MiscDoc> declineDocs = SelectedApproveOrDeclineMiscDocuments.Where(item => (item.SelectedActionType == ApprovalActionType.Decline)).ToList();
                    //Approves and Declines are available
                    if (approveDocs != null && approveDocs.Any() && declineDocs != null && declineDocs.Any())
                    {
                        // With approvals and declines, hasDeclines gives the result popup a button
                        // that runs OpenDeclinePopupCommand, so declines continue after approval
                        // results are shown.
                        CallApproveDeclineServices(approveDocs, 1, (result) =>
                         {
                             try
                             {
                                 CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), hasDeclines: true, hasApprovals: true);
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
                    else if (approveDocs != null && approveDocs.Count > 0)// Only Approves
                    {
                        // Only approvals: the result popup gets no decline button and closing it
                        // ends the flow.
                        CallApproveDeclineServices(approveDocs, 1, (result) =>
                        {
                            try
                            {
                                CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), hasDeclines: false, hasApprovals: true);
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
                    else if (declineDocs != null && declineDocs.Any()) //Only Declines
                    {
                        // Only declines: busy is cleared and the reason list is loaded, which
                        // opens the decline popup.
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
        /// Sends one approve or decline request for the given documents and calls the callback with
        /// the response; busy is cleared after the callback even if it throws.
        /// </summary>
        void CallApproveDeclineServices(List<MiscDoc> approveDeclineList, int actionTypeID, Action<ApproveOrDeclineMiscDocResponse> callback)
        {
            // The decline reasons flag is copied into the request as it stands when the request is
            // built.
            IsBusy = true;
            var request = new ApproveOrDeclineMiscDocRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                ActionTypeID = actionTypeID,
                MiscDocList = approveDeclineList.ToList(),
                IsDeclineReasonsAvailable = isDeclineReasonsAvailable
            };
            // The callback runs inside its own try, so an exception in it is logged instead of
            // passing to ServiceCaller.
            ServiceCaller.CallHostService<ApproveOrDeclineMiscDocRequest, ApproveOrDeclineMiscDocResponse>(request, "ApproveOrDeclineMiscDocRequest", (r) =>
            {
                try
                {
                    callback(r);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // This reset runs after the callback's own finally, so busy ends cleared
                    // whichever path completed.
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Builds the result popup: when nothing succeeded and the response has messages they are
        /// listed as errors; otherwise one success or failure line is shown per actioned document.
        /// </summary>
        void CallApprovePopup(ApproveOrDeclineMiscDocResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            List<SuccessFailMiscDoc> successDocs = new List<SuccessFailMiscDoc>();
            List<SuccessFailMiscDoc> failedDocs = new List<SuccessFailMiscDoc>();
            successDocs = response.SuccessMiscDoc;
            failedDocs = response.FailedMiscDoc;
            // The actioned documents are read again from the pending list, filtered to Approve
            // when hasApprovals is true and to Decline otherwise, so the popup matches what was
            // sent.
            List<MiscDoc> actionedDocs = SelectedApproveOrDeclineMiscDocuments.Where(item => (int)item.SelectedActionType == (hasApprovals ? (int)ApprovalActionType.Approve : (int)ApprovalActionType.Decline)).ToList();
            // hasDeclines lets the popup offer the follow-up decline step, and it is wired to
            // OpenDeclinePopupCommand just below.
            TelnotraApprovalPopup approvalPopupView = new TelnotraApprovalPopup(hasDeclines) { HeaderCaption = title };
            if (hasDeclines)
                approvalPopupView.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            approvalPopupView.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvalPopupView;
            List<MessageApprove> messages = new List<MessageApprove>();
            // Response messages are shown only when no document succeeded; if any succeeded the
            // per-document lines are shown instead.
            if (successDocs.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (var message in response.ResultMessages)
                {
                    var errorMessage = new MessageApprove();
                    errorMessage.Title = message.Message.ToString();
                    errorMessage.IsSuccess = false;
                    messages.Add(errorMessage);
                }
                approvalPopupView.ErrorMessages = messages;
            }
            else
            {
                // Each line starts as a failure and becomes a success only when its id is in
                // SuccessMiscDoc. Ids are compared as text, so document 42 matches "42".
                foreach (var approveDoc in actionedDocs)
                {
                    // Commas in the title are shown as " .. " to match the separator used when
                    // titles are built.
                    var messageApprove = new MessageApprove() { PkID = approveDoc.MiscDocID.ToString(), Title = approveDoc.Title.Replace(",", " .. "), IsSuccess = false };
                    foreach (var successApprovedDoc in successDocs)
                    {
                        // Any success or failure entry marks the list as stale, so
                        // CloseActionPopupCommand reloads from the first page.
                        IsReloadRequired = true;
                        if (successApprovedDoc.MiscDocID == approveDoc.MiscDocID.ToString())
                            messageApprove.IsSuccess = true;
                    }
                    foreach (var faildApprovedDoc in failedDocs)
                    {
                        IsReloadRequired = true;
                        // A failure entry wins over a success for the same id and adds the server
                        // error; for example "Rebate .. 42" with error "Locked" shows "Rebate ..
                        // 42 : Locked".
                        if (faildApprovedDoc.MiscDocID == approveDoc.MiscDocID.ToString())
                        {
                            messageApprove.IsSuccess = false;
                            messageApprove.Title = messageApprove.Title + " : " + faildApprovedDoc.ErrorMessage;
                        }
                    }
                    messages.Add(messageApprove);
                }
                approvalPopupView.SuccessMessages = messages;
            }
        }

        /// <summary>
        /// Builds one reason row per pending decline, each starting with the "Select_Reason"
        /// placeholder text, and shows the decline popup that edits them.
        /// </summary>
        void CallDeclineProcess()
        {
            // Only Decline entries are taken, so approvals already sent are not shown again in the
            // decline popup.
            List<MiscDoc> declineDocs = SelectedApproveOrDeclineMiscDocuments.Where(x => x.SelectedActionType == ApprovalActionType.Decline).ToList();
            //Create DeclineReason objects each with default message
            if (declineDocs.Any())
            {
                // DeclineReasons is replaced on each call, so rows from an earlier decline popup
                // do not carry over.
                DeclineReasons = new ObservableCollection<DeclineReason>();
                foreach (var declinedoc in declineDocs)
                {
                    DeclineReasons.Add(new DeclineReason()
                    {
                        PkID = declinedoc.MiscDocID,
                        Title = declinedoc.Title.ToString(),
                        ReasonText = CultureUtility.GetResxNameByValue("Select_Reason")
                    });
                }
                // Always true when declineDocs had entries, since one row was added for each.
                if (DeclineReasons.Any())
                {
                    IsApprovePopupVisible = true;
                    // The popup shows reason pickers depending on isDeclineReasonsAvailable; its
                    // commands route row taps, submit and close back to this view model.
                    TelnotraDeclinePopup declinePage = new TelnotraDeclinePopup(isDeclineReasonsAvailable)
                    {
                        DeclineReasons = DeclineReasons,
                        DeclineReasonTappedCommand = DeclineReasonTappedCommand,
                        DeclineProccessCommand = DeclineProcessCommand,
                        CloseActionPopupCommand = CloseActionPopupCommand
                    };
                    ApprovePopOverConentview.Content = declinePage;
                }
            }
        }

        /// <summary>
        /// Loads the client's decline reasons, then always opens the decline popup; the reasons
        /// only set whether reasons can be picked and what CancelReasons offers.
        /// </summary>
        void DeclineRejectReasonList()
        {
            try
            {
                // Busy covers the reason request and is cleared in the callback's finally.
                IsBusy = true;
                var request = new MiscDocsDeclineReasonsRequest()
                {
                    ClientID = App.UserSession.CurrentUserInfo.ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<MiscDocsDeclineReasonsRequest, MiscDocsDeclineReasonsResponse>(request, "MiscDocsDeclineReasonsRequest", (response) =>
                {
                    try
                    {
                        // A null response or one with reasons unavailable leaves CancelReasons and
                        // the availability flag unchanged.
                        if (response != null && response.IsDeclineReasonsAvailable)
                        {
                            // An empty drop-down list keeps the previous CancelReasons, while the
                            // availability flag below is still set.
                            if (response.DeclineReasonsDropDown.DropDownItemList.Any())
                            {
                                CancelReasons = new List<DropDownItem>();

                                foreach (var item in response.DeclineReasonsDropDown.DropDownItemList)
                                    CancelReasons.Add(new DropDownItem() { Name = item.Name, Value = item.Value });
                            }

                            // Stored so both the decline popup and the following approve or
                            // decline requests see whether reasons are on.
                            isDeclineReasonsAvailable = response.IsDeclineReasonsAvailable;
                        }
                        // The decline popup opens even when the reason request reported nothing,
                        // so declines can still be sent.
                        CallDeclineProcess();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Busy is cleared after the popup is shown so the popup's commands are
                        // enabled.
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
    }
}
