/*
 * Drives a page that lists invoices awaiting approval and lets the user mark single rows or all
 * rows for approval or decline, then send those decisions to the host service. Rows load in pages
 * of ten through FilterApproveInvoice, using the criteria held in the filter view model; further
 * pages are requested from the load-more command. Decisions collect in
 * SelectedApproveOrDeclineInvoice, keyed by consolidated invoice ID. Approvals are sent first.
 * Declines go through a reason popup and then their own service call. A result popup reports each
 * invoice, and closing it reloads the list from offset zero whenever the service returned
 * outcomes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Controls;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ApproveInvoiceListPageViewModel : BaseApproveListViewModel
    {
        #region Local data members

        /// <summary>
        /// Last successful filter response. It is replaced on every page received, so it holds only
        /// the most recent page's invoices, not the accumulated list.
        /// </summary>
        private InvoicesForApprovalResponse _filterInvoicesForApprovalResponseObject;
        /// <summary>
        /// Pending decisions, at most one per consolidated invoice ID when built through
        /// SelectInvoiceToPerformAction. Approve and decline entries share this list and are split
        /// by SelectedActionType when they are sent.
        /// </summary>
        private List<ApproveOrDeclineInvoice> _selectedApproveOrDeclineInvoice;
        private ObservableCollection<InvoiceInfo> _invoiceForApprovalList;
        /// <summary>
        /// Holds every row loaded so far across pages, de-duplicated by invoice number. The bound
        /// InvoiceForApprovalList is rebuilt from this list after each response, so clearing only
        /// the bound list does not drop rows that are already held here.
        /// </summary>
        private ObservableCollection<InvoiceInfo> _tempInvoiceForApprovalList;
        private InvoiceInfo _selectedApproveInvoice;
        private FilterApproveInvoiceListPageViewModel _filterApproveInvoiceListPageVM;
        private ICommand _searchCommand;
        private ICommand _resetCommand;
        private ICommand _applyCommand;

        #endregion

        #region Public Properties

        public InvoicesForApprovalResponse FilterInvoicesForApprovalResponseObject
        {
            // Created empty on first read, so the response handler and callers can read it without
            // a null check.
            get { return _filterInvoicesForApprovalResponseObject ?? (_filterInvoicesForApprovalResponseObject = new InvoicesForApprovalResponse()); }
            set
            {
                _filterInvoicesForApprovalResponseObject = value;
            }
        }

        public List<ApproveOrDeclineInvoice> SelectedApproveOrDeclineInvoice
        {
            get { return _selectedApproveOrDeclineInvoice ?? (_selectedApproveOrDeclineInvoice = new List<ApproveOrDeclineInvoice>()); }
            set
            {
                _selectedApproveOrDeclineInvoice = value;
            }
        }

        public ObservableCollection<InvoiceInfo> InvoiceForApprovalList
        {
            // Lazily created so that Count and Any() checks in FilterApproveInvoice work before
            // the first response arrives.
            get { return _invoiceForApprovalList ?? (_invoiceForApprovalList = new ObservableCollection<InvoiceInfo>()); }
            set
            {
                SetProperty(ref _invoiceForApprovalList, value);
            }
        }

        public ObservableCollection<InvoiceInfo> TempInvoiceForApprovalList
        {
            get { return _tempInvoiceForApprovalList ?? (_tempInvoiceForApprovalList = new ObservableCollection<InvoiceInfo>()); }
            set
            {
                SetProperty(ref _tempInvoiceForApprovalList, value);
            }
        }

        /// <summary>
        /// Contains the selected invoice
        /// </summary>
        public InvoiceInfo SelectedApproveInvoice
        {
            // Reading this after it was set to null, as OpenActionPopupCommand does, returns a
            // fresh empty InvoiceInfo rather than null.
            get { return _selectedApproveInvoice ?? (_selectedApproveInvoice = new InvoiceInfo()); }
            set
            {
                SetProperty(ref _selectedApproveInvoice, value);
            }

        }

        /// <summary>
        /// Property for hold filter properties
        /// </summary>
        public FilterApproveInvoiceListPageViewModel FilterApproveInvoiceListPageVM
        {
            // The setter ignores null, so this property always yields a usable filter object;
            // ResetCommand replaces it with a new default instance instead.
            get { return _filterApproveInvoiceListPageVM ?? (_filterApproveInvoiceListPageVM = new FilterApproveInvoiceListPageViewModel()); }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _filterApproveInvoiceListPageVM, value);
                }
            }
        }
        #endregion        

        /// <summary>
        /// Decline reasons shown in the decline popup. CallDeclineProcess fills it and
        /// DeclineInvoiceCommand reads the notes back, so both must work on the same collection
        /// instance.
        /// </summary>
        private ObservableCollection<DeclineReason> reasonList = new ObservableCollection<DeclineReason>();


        public ApproveInvoiceListPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Approve_Invoices");
                // The detail section is shown only when the user has a permission matrix and that
                // matrix allows invoices; a null matrix hides it.
                IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.InvoiceAllowed;
                // Loads the first page at construction. IsFromFilter is not set here, so the
                // offset is the current row count, which is zero for a new view model.
                FilterApproveInvoice();
                // Load-more handler. It passes true so that the threshold is not reset to 1, and
                // it is disabled while a request is in flight.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    FilterApproveInvoice(true);
                }, (_) => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Command properties

        /// <summary>
        /// Gets the redirect search command.
        /// </summary>
        /// <value>
        /// The redirect search command.
        /// </value>
        public ICommand SearchCommand
        {
            get
            {

                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Opens the filter page with this view model and its filter view model, so
                        // criteria edited there are the ones FilterApproveInvoice reads.
                        AppNavigationService.NavigateTo(this, FilterApproveInvoiceListPageVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }

        /// <summary>
        /// Gets the reset command.
        /// </summary>
        /// <value>
        /// The reset command.
        /// </value>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {
                        // Clears the criteria only. The list is not reloaded until ApplyCommand
                        // runs.
                        FilterApproveInvoiceListPageVM = new FilterApproveInvoiceListPageViewModel();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set { _resetCommand = value; }
        }

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        /// <value>
        /// The apply command.
        /// </value>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command(obj =>
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        // Invalid min/max pairs keep the filter page open and show the validation
                        // message instead of querying.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            // Setting IsFromFilter and emptying the bound list together makes
                            // FilterApproveInvoice skip its "all rows loaded" branch and request
                            // offset 0. The flag also clears the accumulated lists before the new
                            // results arrive.
                            IsFromFilter = true;
                            InvoiceForApprovalList = new ObservableCollection<InvoiceInfo>();
                            FilterApproveInvoice();
                            // Navigation back happens right after the request is started, not
                            // after the response; the list fills in asynchronously.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(errorMessage, string.Empty);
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
                _applyCommand = value;
            }
        }
        /// <summary>
        /// Gets the detail page navigation command.
        /// </summary>
        /// <value>
        /// The detail page navigation command.
        /// </value>
        /// 
        private Command<InvoiceInfo> _detailPageNavigationCommand;
        public Command<InvoiceInfo> DetailPageNavigationCommand
        {
            get
            {
                return _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<InvoiceInfo>(item =>
                 {
                     try
                     {
                         // Downloads the invoice PDF and opens it; the selection is not used for
                         // approval.
                         NavigateToDetailPage(item);
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex);
                     }
                 }, _ => !IsBusy));
            }
            set
            {
                _detailPageNavigationCommand = value;
            }
        }







        private ICommand _applyActionDecisionCommand;
        /// <summary>
        /// Applies the selected approve and decline decisions.
        /// </summary>
        /// <value>
        /// The apply action decision command.
        /// </value>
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
                }, _ => !IsBusy));
            }
            set
            {
                _applyActionDecisionCommand = value;
            }
        }



        /// <summary>
        /// Gets the close action popup command.
        /// </summary>
        /// <value>
        /// The close action popup command.
        /// </value>
        private ICommand _closeActionPopupCommand;
        public ICommand CloseActionPopupCommand
        {
            get
            {
                return _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        // Closing any result or decline popup discards all pending decisions and
                        // hides the Apply Decision button.
                        IsApprovePopupVisible = false;
                        IsActionPopupVisible = false;
                        IsVisibleApplyDecision = false;
                        SelectedApproveOrDeclineInvoice.Clear();
                        // Select is lazy, so ToObservableCollection forces enumeration and each
                        // row's SelectedActionType really becomes None. The returned collection is
                        // discarded.
                        InvoiceForApprovalList.Select(c => { c.SelectedActionType = ApprovalActionType.None; return c; }).ToObservableCollection();
                        // IsReloadRequired is set by CallApprovePopup when the service returned
                        // any outcomes. Forcing IsFromFilter makes the reload start at offset 0
                        // and rebuild the list, so approved or declined rows are replaced with
                        // fresh server data.
                        if (IsReloadRequired)
                        {
                            IsFromFilter = true;
                            FilterApproveInvoice();
                        }
                        // Replaces the popover with an empty view so the old popup and its
                        // bindings are no longer displayed.
                        ApprovePopOverConentview.Content = new ContentView();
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
        private ICommand _declineInvoiceCommand;

        /// <summary>
        /// Declines the invoice command.
        /// </summary>
        /// <value>
        /// The decline invoice command.
        /// </value>
        public ICommand DeclineInvoiceCommand
        {
            get
            {
                return _declineInvoiceCommand ?? (_declineInvoiceCommand = new Command((obj) =>
                {
                    try
                    {

                        // Only decline decisions are sent here. Approvals were already sent by
                        // PerformApprovesAndDeclines before this popup could open.
                        var declinedInvoices = SelectedApproveOrDeclineInvoice.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                        foreach (DeclineReason declineReason in reasonList)
                        {
                            foreach (ApproveOrDeclineInvoice invoice in declinedInvoices)
                            {
                                // Reasons are matched to invoices by invoice number, which
                                // CallDeclineProcess copied into AnotherID. A reason's Note
                                // overwrites ReasonText; an invoice with no matching reason keeps
                                // whatever ReasonText it had.
                                if (invoice.InvoiceNum == declineReason.AnotherID)
                                {
                                    invoice.ReasonText = declineReason.Note;
                                }
                            }
                        }
                        // The decline result popup is built with hasApprovals false so it lists
                        // decline decisions, and hasDeclines false so it offers no further decline
                        // step.
                        CallApproveDeclineServices(declinedInvoices, (int)ApprovalActionType.Decline, (result) =>
                        {
                            IsBusy = false;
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
                _declineInvoiceCommand = value;
            }
        }
        private ICommand _openDeclinePopupCommand;

        /// <summary>
        /// Opens the decline popup command.
        /// </summary>
        /// <value>
        /// The open decline popup command.
        /// </value>
        public ICommand OpenDeclinePopupCommand
        {
            get
            {
                return _openDeclinePopupCommand ?? (_openDeclinePopupCommand = new Command((obj) =>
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


        private ICommand _openActionPopupCommand;      
        /// <summary>
        /// Opens the action popup command.
        /// </summary>
        /// <value>
        /// The open action popup command.
        /// </value>
        public ICommand OpenActionPopupCommand
        {
            get
            {
                return _openActionPopupCommand ?? (_openActionPopupCommand = new Command((obj) =>
                {
                    try
                    {
                        // Marks the action as applying to every loaded row.
                        // SelectInvoiceToPerformAction checks IsAllSelected to choose between the
                        // bulk and single-row paths.
                        IsAllSelected = true;
                        SelectedApproveInvoice = null;
                        IsActionPopupVisible = true;
                        ShowActionPopup();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _openActionPopupCommand = value;
            }
        }



        private ICommand _applyActionCommand;
        /// <summary>
        /// Gets the apply action command.
        /// </summary>
        /// <value>
        /// The apply action command.
        /// </value>
        public ICommand ApplyActionCommand
        {
            get
            {
                // Receives the action chosen in the action selection popup and applies it either
                // to the single row chosen via SetDecisionCommand or to all rows, depending on
                // IsAllSelected.
                return _applyActionCommand ?? (_applyActionCommand = new Command<ApprovalActionType>((selectedActionType) =>
                {
                    try
                    {
                        IsActionPopupVisible = false;
                        SelectInvoiceToPerformAction(selectedActionType);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _applyActionCommand = value;
            }
        }

        private ICommand _setDecisionCommand;
        /// <summary>
        /// Gets the set decision command.
        /// </summary>
        /// <value>
        /// The set decision command.
        /// </value>
        public ICommand SetDecisionCommand
        {
            get
            {
                return _setDecisionCommand ?? (_setDecisionCommand = new Command<InvoiceInfo>((selectedInvoiceInfo) =>
                 {
                     try
                     {
                         // Single-row mode: the tapped row is remembered so
                         // SelectInvoiceToPerformAction can match it by ConsolidatedInvoiceID.
                         // Unlike the other commands, this one has no busy check.
                         IsAllSelected = false;
                         SelectedApproveInvoice = selectedInvoiceInfo;
                         IsActionPopupVisible = true;
                         ShowActionPopup();
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex);
                     }
                 }));
            }
            set
            {
                _setDecisionCommand = value;
            }
        }
        #endregion


        #region Methods

        private void NavigateToDetailPage(InvoiceInfo invoiceInfo)
        {
            // Guards against a second tap starting a parallel download. The matching IsBusy =
            // false is in HandleAttchment's finally block, so the flag is released only when the
            // callback reaches that method.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            ConsolidatedInvoicePDFRequest obj = new ConsolidatedInvoicePDFRequest() { ConsolidatedInvoiceID = invoiceInfo.ConsolidatedInvoiceID, LoggedonUser = App.UserSession.LoggedonUser };
            ServiceCaller.CallHostService<ConsolidatedInvoicePDFRequest, ConsolidatedInvoicePDFResponse>(obj,
                "GetConsolidatedInvoicePDFRequest", response =>
                {
                    try
                    {
                        HandleAttchment(response);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }); ;
        }

        /// <summary>
        /// Saves the returned PDF stream under a sanitised file name and opens the attachment page.
        /// A failed response, or a successful one with an empty file name, shows the service
        /// message instead. If the save returns false, nothing is shown.
        /// </summary>
        public void HandleAttchment(ConsolidatedInvoicePDFResponse response)
        {
            try
            {
                var fileHelper = new FileHelper();

                if (response.ResultSuccess && !string.IsNullOrEmpty(response.FileName))
                {
                    FileHelper obj = new FileHelper();
                    var fileName = FileNameValidator.GetValidFileName(response.FileName);
                    var isFileDownloaded = obj.SaveFiles(fileName, response.PDFResponseStream);
                    if (isFileDownloaded)
                    {
                        AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, CultureUtility.GetResxNameByValue("Invoice")));
                    }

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
        }

        /// <summary>
        /// Filters the approve invoice.
        /// </summary>
        /// <param name="isFromLoadMore">if set to <c>true</c> [is from load more].</param>
        private void FilterApproveInvoice(bool isFromLoadMore = false)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                IsBusy = true;
                // Stop condition. For example, with 10 rows loaded, RecordCount 10 and no pending
                // reload, no request is made and ItemTreshold is set to -1 to stop further
                // load-more triggers.
                if (InvoiceForApprovalList.Any() && InvoiceForApprovalList.Count == RecordCount && !IsReloadRequired)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                }
                else if (InvoiceForApprovalList.Count <= 0 || InvoiceForApprovalList.Count < RecordCount || IsFromFilter)
                {
                    if (!isFromLoadMore)
                    {
                        // A fresh load restores a threshold of 1, so load-more works again after
                        // an earlier full load set it to -1.
                        ItemTreshold = 1;
                    }
                    FilterInvoicesForApprovalRequest obj = new FilterInvoicesForApprovalRequest()
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        Offset = (IsFromFilter) ? 0 : InvoiceForApprovalList.Count,
                        PageSize = 10,
                    };

                    if (IsFromFilter)
                    {
                        // A filtered reload drops pending decisions and both row lists, so stale
                        // rows and selections don't mix with the new result set. Both flags are
                        // consumed here so later load-more calls page normally.
                        SelectedApproveOrDeclineInvoice.Clear();
                        InvoiceForApprovalList = new ObservableCollection<InvoiceInfo>();
                        TempInvoiceForApprovalList = new ObservableCollection<InvoiceInfo>();                        
                        IsFromFilter = false;
                        IsReloadRequired = false;
                    }

                    // No division selected is sent as 0.
                    obj.DivisionID = FilterApproveInvoiceListPageVM.SelectedDivision != null
                        ? Convert.ToInt32(FilterApproveInvoiceListPageVM.SelectedDivision.Value)
                        : 0;
                    obj.OrgLevelID = FilterApproveInvoiceListPageVM.OrgLevelID;
                    obj.ConsolidationLevel1 = FilterApproveInvoiceListPageVM.SelectedConsolidationLevel1;
                    obj.ConsolidationLevel2 = FilterApproveInvoiceListPageVM.SelectedConsolidationLevel2;
                    obj.ConsolidationLevel3 = FilterApproveInvoiceListPageVM.SelectedConsolidationLevel3;
                    obj.ConsolidationLevel4 = FilterApproveInvoiceListPageVM.SelectedConsolidationLevel4;
                    obj.IsSortInAscendingOrder = FilterApproveInvoiceListPageVM.IsSortInAscendingOrder;
                    obj.SortColumnName = (FilterApproveInvoiceListPageVM.SortBy != null)
                        ? FilterApproveInvoiceListPageVM.SortBy
                        : string.Empty;

                    // Date bounds are sent only when their text is non-empty. They are parsed
                    // through GetDateValueInEnglish and truncated to the date part.
                    if (FilterApproveInvoiceListPageVM.SelectedMinConsolidatedDate != null &&
                        !string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMinConsolidatedDate))
                    {
                        obj.MinConsolidatedInvoiceDate =
                            CultureUtility.GetDateValueInEnglish(FilterApproveInvoiceListPageVM
                                .SelectedMinConsolidatedDate).Date;
                    }

                    if (FilterApproveInvoiceListPageVM.SelectedMaxConsolidatedDate != null &&
                        !string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMaxConsolidatedDate))
                    {
                        obj.MaxConsolidatedInvoiceDate =
                            CultureUtility.GetDateValueInEnglish(FilterApproveInvoiceListPageVM
                                .SelectedMaxConsolidatedDate).Date;
                    }

                    if (!string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedInvoiceNumber))
                    {
                        obj.InvoiceNumber = FilterApproveInvoiceListPageVM.SelectedInvoiceNumber;
                    }

                    // The minimum and maximum amount texts are parsed through
                    // GetDecimalValueInEnglish. The FilterBy flags below are set from whether the
                    // text is present, so an empty bound is sent as not filtered.
                    if (!string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMinInvoiceNumber))
                    {
                        obj.MinInvoiceAmount =
                            CultureUtility.GetDecimalValueInEnglish(FilterApproveInvoiceListPageVM
                                .SelectedMinInvoiceNumber);
                    }

                    if (!string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMaxInvoiceNumber))
                    {
                        obj.MaxInvoiceAmount =
                            CultureUtility.GetDecimalValueInEnglish(FilterApproveInvoiceListPageVM
                                .SelectedMaxInvoiceNumber);
                    }

                    obj.FilterByMaxInvoiceAmount = !String.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMaxInvoiceNumber);
                    obj.FilterByMinInvoiceAmount = !String.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMinInvoiceNumber);

                    ServiceCaller.CallHostService<FilterInvoicesForApprovalRequest, InvoicesForApprovalResponse>(obj,
                        "FilterInvoicesForApprovalRequest", r =>
                        {
                            try
                            {
                                if (r.ResultSuccess)
                                {
                                    FilterInvoicesForApprovalResponseObject = r;
                                    // RecordCount is the server's total for the filter, not the
                                    // page size; the stop check above compares the loaded count
                                    // against it.
                                    RecordCount = r.RecordCount;
                                    foreach (var item in FilterInvoicesForApprovalResponseObject.InvoiceInfo)
                                    {
                                        // Rows already held, by invoice number, are skipped, so an
                                        // overlapping page does not produce duplicates.
                                        if (!TempInvoiceForApprovalList.Any(p => p.InvoiceNumber == item.InvoiceNumber))
                                        {
                                            TempInvoiceForApprovalList.Add(item);
                                        }
                                        // The bound collection is rebuilt from the accumulated
                                        // list inside the loop, once per received item, so the
                                        // final assignment holds every row loaded so far.
                                        InvoiceForApprovalList = (TempInvoiceForApprovalList).ToObservableCollection();

                                    }
                                    // When IsFromDetail is set, a successful load navigates back
                                    // once and clears the flag, so later pages don't navigate.
                                    if (IsFromDetail)
                                    {
                                        AppNavigationService.GoBack();
                                        IsFromDetail = false;
                                    }
                                }
                                else
                                {
                                    DialogService.ShowMessage(r);
                                }
                                // Evaluated after both success and failure. On failure it uses the
                                // RecordCount from the last successful load.
                                IsVisibleNoRecords = RecordCount <= 0;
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
        /// Validates the filter request.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMinInvoiceNumber) && !string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMaxInvoiceNumber)
                && !EntryTextValidation.ValidateMaxMin(FilterApproveInvoiceListPageVM.SelectedMinInvoiceNumber, FilterApproveInvoiceListPageVM.SelectedMaxInvoiceNumber, false, out errorMessage))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMinConsolidatedDate) && !string.IsNullOrEmpty(FilterApproveInvoiceListPageVM.SelectedMaxConsolidatedDate) &&
                !EntryTextValidation.ValidateMaxMin(FilterApproveInvoiceListPageVM.SelectedMinConsolidatedDate, FilterApproveInvoiceListPageVM.SelectedMaxConsolidatedDate, true, out errorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Shows the action popup.
        /// </summary>
        private void ShowActionPopup()
        {
            // The selection popup is built once and reused. Its IsAllSelected binding lets the
            // same instance serve both single-row and all-row mode, and its ApplyActionCommand
            // routes the chosen action back to this view model.
            if (ActionSelectionPopupContent == null)
            {
                var telnotraActionSelectionPopup = new TelnotraActionSelectionPopup(false, true)
                {
                    ApplyActionCommand = ApplyActionCommand,
                };
                telnotraActionSelectionPopup.SetBinding(TelnotraActionSelectionPopup.IsAllSelectedProperty, new Binding(nameof(IsAllSelected), BindingMode.Default));
                ActionSelectionPopupContent = new ContentView()
                {
                    Content = telnotraActionSelectionPopup,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
            }
        }

        /// <summary>
        /// Builds one reason entry per pending decline, keyed by invoice number, with a placeholder
        /// reason text, and shows the decline popup. That popup's decline button runs
        /// DeclineInvoiceCommand and its close button runs CloseActionPopupCommand.
        /// </summary>
        private void CallDeclineProcess()
        {
            try
            {
                reasonList.Clear();
                foreach (ApproveOrDeclineInvoice item in SelectedApproveOrDeclineInvoice.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList())
                {
                    DeclineReason obj = new DeclineReason();
                    obj.AnotherID = item.InvoiceNum;
                    obj.Title = item.InvoiceNum + " | " + item.ConsolidatedInvoiceDateDispl;
                    obj.ReasonText = CultureUtility.GetResxNameByValue("Select_Reason");
                    reasonList.Add(obj);
                }
                IsApprovePopupVisible = true;
                var declinePopup = new TelnotraDeclinePopup(false)
                {
                    DeclineReasons = reasonList,
                    DeclineProccessCommand = DeclineInvoiceCommand,
                    CloseActionPopupCommand = CloseActionPopupCommand
                };
                ApprovePopOverConentview.Content = declinePopup;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Sends one batch with a single action type for all invoices in it. While busy it returns
        /// without sending and without invoking the callback, so no result popup appears for that
        /// attempt. IsBusy is cleared in the finally block even if the callback throws.
        /// </summary>
        private void CallApproveDeclineServices(List<ApproveOrDeclineInvoice> approveDeclines, int actionTypeID, Action<ApproveOrDeclineInvoiceResponse> callback)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            ApproveOrDeclineInvoiceRequest obj = new ApproveOrDeclineInvoiceRequest()
            {
                ContactID = App.UserSession.CurrentUserInfo.ContactID,
                ActionTypeID = actionTypeID,
                LoggedonUser = App.UserSession.LoggedonUser,
                InvoiceList = approveDeclines,
            };
            ServiceCaller.CallHostService<ApproveOrDeclineInvoiceRequest, ApproveOrDeclineInvoiceResponse>(obj,
                "ApproveOrDeclineInvoiceRequest", r =>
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
        /// Shows the result popup for one service call. hasApprovals selects which pending
        /// decisions are reported: approves when true, declines when false. hasDeclines adds a
        /// button that continues to the decline popup.
        /// </summary>
        private void CallApprovePopup(ApproveOrDeclineInvoiceResponse response, string title, bool hasDeclines = false, bool hasApprovals = true)
        {
            List<String> stringMessages = new List<String>();
            List<SuccessFailInvoice> successInvoices = new List<SuccessFailInvoice>();
            List<SuccessFailInvoice> failedInvoices = new List<SuccessFailInvoice>();

            successInvoices = response.SuccessInvoices;
            failedInvoices = response.FailedInvoices;

            // Both sides are compared as int. Passing hasApprovals false reports the decline
            // decisions.
            var approveOrDeclineInvoiceObj = SelectedApproveOrDeclineInvoice.Where(item => (int)item.SelectedActionType == (hasApprovals ? (int)ApprovalActionType.Approve : (int)ApprovalActionType.Decline)).ToList();

            TelnotraApprovalPopup approvalPopup = new TelnotraApprovalPopup(hasDeclines)
            {
                HeaderCaption = title
            };
            if (hasDeclines)
            {
                approvalPopup.OpenDeclinePopupCommand = OpenDeclinePopupCommand;
            }
            approvalPopup.CloseActionPopupCommand = CloseActionPopupCommand;
            IsApprovePopupVisible = true;
            ApprovePopOverConentview.Content = approvalPopup;
            List<MessageApprove> messageApproveList = new List<MessageApprove>();
            // When nothing succeeded and the server sent messages, those messages are shown as
            // errors instead of a per-invoice list.
            if (successInvoices.Count == 0 && response.ResultMessages.Count > 0)
            {
                foreach (ResultMessage resltoutput in response.ResultMessages)
                {
                    MessageApprove m = new MessageApprove();
                    m.Title = resltoutput.Message.ToString();
                    m.IsSuccess = false;
                    messageApproveList.Add(m);
                }
                approvalPopup.ErrorMessages = messageApproveList;
            }
            else
            {
                foreach (ApproveOrDeclineInvoice item in approveOrDeclineInvoiceObj)
                {
                    // Each reported invoice starts as failed and is marked successful only if the
                    // service listed its number among the successes.
                    MessageApprove m = new MessageApprove() { PkID = item.InvoiceNum.ToString(), Title = item.InvoiceNum + " | " + item.ConsolidatedInvoiceDate, IsSuccess = false };
                    foreach (SuccessFailInvoice suc in successInvoices)
                    {
                        // Any returned success or failure entry marks the list stale, so closing
                        // the popup triggers a filtered reload. If both outcome lists are empty,
                        // no reload is flagged.
                        IsReloadRequired = true;
                        if (suc.InvoiceNumber == item.InvoiceNum)
                        {
                            m.IsSuccess = true;
                        }
                    }
                    foreach (SuccessFailInvoice fail in failedInvoices)
                    {
                        IsReloadRequired = true;
                        if (fail.InvoiceNumber == item.InvoiceNum)
                        {
                            // A failure entry overrides a success for the same invoice and
                            // switches the title to the "number (date)" form. For example, invoice
                            // 42 in both lists ends up shown as failed.
                            m.IsSuccess = false;
                            m.Title = item.InvoiceNum + " (" + item.ConsolidatedInvoiceDate + ")";
                        }
                    }
                    messageApproveList.Add(m);
                }
                approvalPopup.SuccessMessages = messageApproveList;
            }
        }

        /// <summary>
        /// Sends pending decisions: approvals first, then declines through the reason popup.
        /// IsAllSelected is cleared first so a later selection popup opens in single-row mode
        /// unless re-set.
        /// </summary>
        private void PerformApprovesAndDeclines()
        {
            IsAllSelected = false;
            if (SelectedApproveOrDeclineInvoice != null && SelectedApproveOrDeclineInvoice.Any())
            {
                var approveInvoices = SelectedApproveOrDeclineInvoice.Where(item => item.SelectedActionType == ApprovalActionType.Approve).ToList();
                var declinedInvoices = SelectedApproveOrDeclineInvoice.Where(item => item.SelectedActionType == ApprovalActionType.Decline).ToList();
                // With both kinds pending, only approvals are sent now. The result popup is built
                // with hasDeclines true, which exposes OpenDeclinePopupCommand so the user
                // continues to the declines from there.
                if (approveInvoices != null && approveInvoices.Any() && declinedInvoices != null && declinedInvoices.Any())
                {
                    CallApproveDeclineServices(approveInvoices, (int)ApprovalActionType.Approve, (result) =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"), true);

                    });
                }
                else if (approveInvoices != null && approveInvoices.Any())
                {
                    CallApproveDeclineServices(approveInvoices, (int)ApprovalActionType.Approve, (result) =>
                    {
                        IsBusy = false;
                        CallApprovePopup(result, CultureUtility.GetResxNameByValue("Btn_Approve"));

                    });
                }
                else if (declinedInvoices != null && declinedInvoices.Any())
                {
                    // Declines need reasons before any service call, so this path opens the reason
                    // popup instead of calling the service.
                    IsBusy = false;
                    CallDeclineProcess();
                }

            }
        }

        /// <summary>
        /// Applies the chosen action to the row chosen through SetDecisionCommand or, in all-rows
        /// mode, to every loaded row, and keeps SelectedApproveOrDeclineInvoice in step.
        /// ApprovalActionType.None withdraws the decision.
        /// </summary>
        private void SelectInvoiceToPerformAction(ApprovalActionType actionType)
        {
            try
            {
                if (!IsAllSelected)
                {
                    // Updates the row flag on every loaded row with the same consolidated invoice
                    // ID. ToObservableCollection forces the lazy Select to run; its result is
                    // discarded.
                    InvoiceForApprovalList.Where(x => x.ConsolidatedInvoiceID == SelectedApproveInvoice.ConsolidatedInvoiceID)
                        .Select(c => { c.SelectedActionType = actionType; return c; })
                        .ToObservableCollection();

                    // At most one pending entry per consolidated invoice ID. A repeat choice
                    // updates it in place rather than adding a duplicate.
                    var selected = SelectedApproveOrDeclineInvoice.Where(x => x.ConsolidatedInvoiceID == SelectedApproveInvoice.ConsolidatedInvoiceID).FirstOrDefault();
                    if (actionType != ApprovalActionType.None)
                    {
                        if (selected == null)
                        {
                            // A null ApprovalStepID becomes 0. The original date text is kept for
                            // display, and a parsed date is stored for the request.
                            SelectedApproveOrDeclineInvoice.Add(new ApproveOrDeclineInvoice
                            {
                                ApprovalStepID = SelectedApproveInvoice.ApprovalStepID.GetValueOrDefault(),
                                InvoiceNum = SelectedApproveInvoice.InvoiceNumber,
                                ConsolidatedInvoiceDateDispl = SelectedApproveInvoice.ConsolidatedInvoiceDate,
                                ConsolidatedInvoiceDate = CultureUtility.GetDateValueInEnglish(SelectedApproveInvoice.ConsolidatedInvoiceDate).Date,
                                ConsolidatedInvoiceID = SelectedApproveInvoice.ConsolidatedInvoiceID,
                                SelectedActionType = actionType
                            });
                        }
                        else
                        {
                            selected.SelectedActionType = actionType;
                        }
                    }
                    else
                    {
                        if (selected != null)
                        {
                            // Choosing None for a row removes its pending decision; if none
                            // existed, nothing changes.
                            SelectedApproveOrDeclineInvoice.Remove(selected);
                        }

                    }

                }
                else
                {
                    // Bulk mode replaces all pending decisions with one entry per loaded row, and
                    // only rows already loaded are included. Choosing None leaves the list empty.
                    InvoiceForApprovalList.Select(c => { c.SelectedActionType = actionType; return c; }).ToObservableCollection();
                    SelectedApproveOrDeclineInvoice.Clear();
                    if (actionType != ApprovalActionType.None)
                    {
                        foreach (InvoiceInfo invoiceInfo in InvoiceForApprovalList)
                        {

                            SelectedApproveOrDeclineInvoice.Add(new ApproveOrDeclineInvoice
                            {
                                InvoiceNum = invoiceInfo.InvoiceNumber,
                                ConsolidatedInvoiceDateDispl = invoiceInfo.ConsolidatedInvoiceDate,
                                ConsolidatedInvoiceDate = CultureUtility.GetDateValueInEnglish(invoiceInfo.ConsolidatedInvoiceDate).Date,
                                ConsolidatedInvoiceID = invoiceInfo.ConsolidatedInvoiceID,
                                ApprovalStepID = invoiceInfo.ApprovalStepID.GetValueOrDefault(),
                                SelectedActionType = actionType
                            });
                        }
                    }
                    // Bulk mode is one-shot; the next selection defaults to single-row unless
                    // OpenActionPopupCommand sets it again.
                    IsAllSelected = false;
                }
                // The Apply Decision button is visible only while at least one decision is
                // pending.
                IsVisibleApplyDecision = SelectedApproveOrDeclineInvoice.Any();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
