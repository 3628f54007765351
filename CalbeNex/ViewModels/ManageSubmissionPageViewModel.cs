/*
 * Drives a paged, filterable list of requisitions for two screens: managing submissions and, when
 * built with the approve flag, approving requisitions. The constructor picks the header and the
 * detail visibility from the user's permissions, wires the scroll-threshold command and loads the
 * first page. DisplayManageSubmissionListPage copies the filter view model's selections into one
 * shared request object, sends it to the host service and merges the reply into ManageSubmissions,
 * with IsBusy keeping one request at a time. SearchCommand fills the filter view model through
 * BindFilterData before opening it, and ApplyCommand validates, reloads from offset zero and goes
 * back. The row commands put the tapped item into App.ApplicationDataViewModel before navigating.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;
    /// <summary>
    /// The busy, record-count, threshold and visibility flags set below are inherited, and this
    /// class only sets and reads them.
    /// </summary>
    public class ManageSubmissionPageViewModel : BaseApproveListViewModel
    {
        public DropDownItem _requisitionTypeSelectedItem;
        public ManageSubmissionRequisitionsInfo _selectedItem;
        /// <summary>
        /// Created on first read, so the Any and Count checks in DisplayManageSubmissionListPage
        /// never see null.
        /// </summary>
        private ObservableCollection<ManageSubmissionRequisitionsInfo> _manageSubmissions;

        public ObservableCollection<ManageSubmissionRequisitionsInfo> ManageSubmissions
        {
            get { return _manageSubmissions ?? (_manageSubmissions = new ObservableCollection<ManageSubmissionRequisitionsInfo>()); }
            set { SetProperty(ref _manageSubmissions, value); }
        }

        /// <summary>
        /// One request object is reused for every page: each send overwrites its fields, and
        /// BindFilterData hands this same instance to the filter view model.
        /// </summary>
        private ManageSubmissionRequest _filterManageSubmissionRequest;
        public ManageSubmissionRequest FilterManageSubmissionRequest
        {
            get { return _filterManageSubmissionRequest ?? (_filterManageSubmissionRequest = new ManageSubmissionRequest()); }
            set { SetProperty(ref _filterManageSubmissionRequest, value); }
        }

        /// <summary>
        /// Cleared when a fresh filter result arrives, so selections made against an older result
        /// set are dropped.
        /// </summary>
        private List<ApproveDeclineRequisitionInfo> _selectedApproveOrDeclineSAReq;
        public List<ApproveDeclineRequisitionInfo> SelectedApproveOrDeclineSAReq
        {
            get { return _selectedApproveOrDeclineSAReq ?? (_selectedApproveOrDeclineSAReq = new List<ApproveDeclineRequisitionInfo>()); }
            set { SetProperty(ref _selectedApproveOrDeclineSAReq, value); }
        }

        /// <summary>
        /// Holds three field descriptors in the order business unit, requisition name, start date.
        /// It is set only when a reply has records and stays null until then, and BindFilterData
        /// reads it by position.
        /// </summary>
        private List<FilterWELNEVIKField> _filterWelnevikFieldList;

        public List<FilterWELNEVIKField> FilterWelnevikFieldList
        {
            get { return _filterWelnevikFieldList; }
            set { SetProperty(ref _filterWelnevikFieldList, value); }
        }

        /// <summary>
        /// Holds the user's filter choices. ResetCommand replaces it with a new instance to discard
        /// them all.
        /// </summary>
        private FilterManageSubmissionPageViewModel _filterManageSubmissionVM;
        public FilterManageSubmissionPageViewModel FilterManageSubmissionVM
        {
            get { return _filterManageSubmissionVM ?? (_filterManageSubmissionVM = new FilterManageSubmissionPageViewModel()); }
            set
            {
                SetProperty(ref _filterManageSubmissionVM, value);
            }
        }

        private ManageSubmissionRequisitionsInfo _selectedSARequisition;

        public ManageSubmissionRequisitionsInfo SelectedSARequisition
        {
            get { return _selectedSARequisition ?? (_selectedSARequisition = new ManageSubmissionRequisitionsInfo()); }
            set { SetProperty(ref _selectedSARequisition, value); }
        }

        /// <summary>
        /// Remembers whether the last load came from the filter, so a load-more request keeps the
        /// filter's requisition type and offset rules.
        /// </summary>
        private bool isFromFilterPage;

        /// <summary>
        /// Selects the approve-requisitions screen, and each request sends its negation as
        /// IsCandidateApproval.
        /// </summary>
        public bool IsFromApproveSA;

        private Command<ManageSubmissionRequisitionsInfo> _matchingCandidateCommand;
        public Command<ManageSubmissionRequisitionsInfo> MatchingCandidateCommand
        {
            get
            {
                return _matchingCandidateCommand ?? (_matchingCandidateCommand = new Command<ManageSubmissionRequisitionsInfo>(
                (ManageSubmissionRequisitionsInfo item) =>
                {
                    try
                    {
                        // The next page model reads the shared app data, here a Note holding the
                        // user's client ID and the tapped requisition's ID.
                        App.ApplicationDataViewModel = new Note { ClientID = App.UserSession.CurrentUserInfo.ClientID, PKID = item.ReqID };
                        AppNavigationService.NavigateTo(new ManageSubmittalsListContentPageViewModel(item));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (ManageSubmissionRequisitionsInfo _) => !IsBusy));
            }
            set { _matchingCandidateCommand = value; }
        }

        private ICommand _searchCommand;
        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Must run before navigating so the filter page already has captions,
                        // requisition type and division lists.
                        BindFilterData();
                        AppNavigationService.NavigateTo(this, FilterManageSubmissionVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
        }

        private ICommand _resetCommand;
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((obj) =>
                {
                    try
                    {
                        // A new filter view model drops every selection, and BindFilterData then
                        // fills in the defaults from the session again. The list is not reloaded
                        // here; only ApplyCommand reloads.
                        FilterManageSubmissionVM = new FilterManageSubmissionPageViewModel();
                        BindFilterData();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _resetCommand = value; }
        }

        private ICommand _applyCommand;
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((obj) =>
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            IsFromFilter = true;
                            // Emptying the list first keeps DisplayManageSubmissionListPage from
                            // taking its already-complete early return, and fromFilterPage true
                            // makes it request offset 0. A missing type ID is sent as "0".
                            ManageSubmissions = new ObservableCollection<ManageSubmissionRequisitionsInfo>();
                            DisplayManageSubmissionListPage(FilterManageSubmissionVM.SelectedRequisitionTypeID == null ? "0" : FilterManageSubmissionVM.SelectedRequisitionTypeID, true, IsFromApproveSA);
                            // Goes back as soon as the request has been handed to the service
                            // caller; the list fills in from the callback.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            // On failed validation the message is shown and the user stays on the
                            // filter page.
                            DialogService.InfoDailog(errorMessage, string.Empty);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
            set { _applyCommand = value; }
        }

        private Command<ManageSubmissionRequisitionsInfo> _detailPageNavigationCommand;
        public Command<ManageSubmissionRequisitionsInfo> DetailPageNavigationCommand
        {
            get
            {
                return _detailPageNavigationCommand ?? (_detailPageNavigationCommand = new Command<ManageSubmissionRequisitionsInfo>(
                (ManageSubmissionRequisitionsInfo requisition) =>
                {
                    try
                    {
                        // Clears the select-all state, stores the requisition as shared app data
                        // for the detail page, and passes the screen flag on to it.
                        IsAllSelected = false;
                        SelectedSARequisition = requisition;
                        App.ApplicationDataViewModel = SelectedSARequisition;
                        AppNavigationService.NavigateTo(new RequisitionDetailPageViewModel(IsFromApproveSA));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (ManageSubmissionRequisitionsInfo _) => !IsBusy));
            }
            set { _detailPageNavigationCommand = value; }
        }
        public ManageSubmissionPageViewModel(bool isfromApproveSA = false)
        {
            try
            {
                // With the default false argument this is the manage-submissions screen; true
                // gives the approve-requisitions header and permission.
                DetailPageHeader = !isfromApproveSA ? CultureUtility.GetResxNameByValue("Manage_Submissions") : CultureUtility.GetResxNameByValue("Approv_Requisitions");
                IsFromApproveSA = isfromApproveSA;
                IsVisibleNoRecords = false;
                // DisplayManageSubmissionListPage overwrites this flag before every send.
                FilterManageSubmissionRequest.IsFromManageSubmission = true;

                // A null permission matrix hides the detail section on either screen.
                if (isfromApproveSA)
                    IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.SARequisitionAllowed;
                else
                    IsDetailSectionVisible = App.UserSession.CurrentUserInfo.CustomPermissionMatrix != null && App.UserSession.CurrentUserInfo.CustomPermissionMatrix.ManageSubmissionAllowed;
                // Runs when the list scrolls near its end and loads the next page. It keeps the
                // last filter mode and its requisition type, and isFromLoadMore stops the threshold
                // from being reset.
                ItemTresholdReachedCommand = new Command((obj) =>
                {
                    DisplayManageSubmissionListPage(isFromFilterPage ? FilterManageSubmissionRequest.RequisitionTypeID : App.UserSession.SelectedRequisionType == null ? "0" : App.UserSession.SelectedRequisionType.Value, isFromFilterPage, isfromApproveSA, true);
                }, (_) => !IsBusy);
                // The first load uses the session's requisition type, or "0" when none is set, and
                // runs outside filter mode.
                DisplayManageSubmissionListPage(App.UserSession.SelectedRequisionType == null ? "0" : App.UserSession.SelectedRequisionType.Value, false, isfromApproveSA);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Builds and sends one page request, or returns early when nothing is needed.
        /// fromFilterPage starts a fresh result set at offset 0 unless isFromLoadMore marks it as a
        /// continuation.
        /// </summary>
        public void DisplayManageSubmissionListPage(string requisitionTypeSelectedItem, bool fromFilterPage, bool isFromApproveSA, bool isFromLoadMore = false)
        {
            // Calls made while a request is pending are dropped. IsBusy is set below just before
            // the send and cleared in the callback's finally block.
            if (IsBusy)
                return;
            isFromFilterPage = fromFilterPage;
            // Stops when everything is loaded. For example, with RecordCount 25 and 25 rows held,
            // ItemTreshold -1 stops further threshold calls, unless IsReloadRequired forces a new
            // request.
            if (ManageSubmissions.Any() && ManageSubmissions.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // The non-short-circuit | evaluates both sides. A request goes out when the list is
            // empty, holds fewer rows than RecordCount (for example 10 of 25), or a filter is
            // being applied.
            if ((ManageSubmissions.Count <= 0 || ManageSubmissions.Count < RecordCount)
                    | fromFilterPage)
            {
                if (!isFromLoadMore)
                {
                    // A fresh load restores a threshold of 1, and a load-more leaves the current
                    // value.
                    ItemTreshold = 1;
                }

                if (fromFilterPage)
                    IsFromApproveSA = isFromApproveSA;

                FilterManageSubmissionRequest.ReqName = FilterManageSubmissionVM.SelectedReqName;
                FilterManageSubmissionRequest.ReqID = FilterManageSubmissionVM.SelectedReqID;
                // An empty date becomes DateTime.MinValue, which stands for no bound. Non-empty
                // text that Convert.ToDateTime cannot parse throws FormatException.
                FilterManageSubmissionRequest.MinStartDate = !string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedMinDate) ? Convert.ToDateTime(FilterManageSubmissionVM.SelectedMinDate) : DateTime.MinValue;
                FilterManageSubmissionRequest.MaxStartDate = !string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedMaxDate) ? Convert.ToDateTime(FilterManageSubmissionVM.SelectedMaxDate) : DateTime.MinValue;
                FilterManageSubmissionRequest.HiringManager = FilterManageSubmissionVM.SelectedHiringManger;
                FilterManageSubmissionRequest.Status = FilterManageSubmissionVM.SelectedStatusID;
                FilterManageSubmissionRequest.Submits = FilterManageSubmissionVM.SelectedSubmit;
                // The "SelectWithDots" placeholder counts as no choice, so no sort column is sent.
                FilterManageSubmissionRequest.SortColumnName = string.IsNullOrEmpty(FilterManageSubmissionVM.SortBy) || FilterManageSubmissionVM.SortBy == CultureUtility.GetResxNameByValue("SelectWithDots") ? "" : FilterManageSubmissionVM.SortBy;
                FilterManageSubmissionRequest.IsSortInAscendingOrder = FilterManageSubmissionVM.IsSortInAscendingOrder;
                FilterManageSubmissionRequest.IsFromManageSubmission = false;
                // check for org level selection here
                FilterManageSubmissionRequest.BusinessUnit = FilterManageSubmissionVM.OrgLevelID > 0 ? Convert.ToString(FilterManageSubmissionVM.OrgLevelID) : "";
                // A fresh filter starts at 0, and otherwise the offset is the number of rows
                // already held. For example, 20 rows gives offset 20 with a page size of 10.
                FilterManageSubmissionRequest.Offset = fromFilterPage && !isFromLoadMore ? 0 : ManageSubmissions.Count;
                FilterManageSubmissionRequest.PageSize = 10;

                // The chosen division's value is used when it is present, not blank and not "0";
                // otherwise the user's own client ID is used. Non-numeric text makes
                // Convert.ToInt32 throw.
                FilterManageSubmissionRequest.ClientID = FilterManageSubmissionVM.SelectedDivision != null && !string.IsNullOrWhiteSpace(FilterManageSubmissionVM.SelectedDivision.Value) && FilterManageSubmissionVM.SelectedDivision.Value != "0" ? Convert.ToInt32(FilterManageSubmissionVM.SelectedDivision.Value) : App.UserSession.CurrentUserInfo.ClientID;
                FilterManageSubmissionRequest.ContactID = App.UserSession.CurrentUserInfo.ContactID;
                FilterManageSubmissionRequest.RequisitionTypeID = requisitionTypeSelectedItem;
                // True on the manage-submissions screen and false on the approve screen.
                FilterManageSubmissionRequest.IsCandidateApproval = !IsFromApproveSA;
                // for Sa screen we are sending ClientID of current user but for manage screen we are sending ClientID of Division so we need validation on stored procedure side. With IsFilterByClientID filter we can find from which page the request was sent.
                FilterManageSubmissionRequest.IsFilterByClientID = true;
                // So IsFromManageSubmission ends up true only for non-filter loads on the
                // manage-submissions screen.
                if (fromFilterPage)
                {
                    FilterManageSubmissionRequest.IsFromManageSubmission = false;
                }
                else
                {
                    FilterManageSubmissionRequest.IsFromManageSubmission = FilterManageSubmissionRequest.IsCandidateApproval;
                }

                FilterManageSubmissionRequest.LoggedonUser = App.UserSession.LoggedonUser;
                IsBusy = true;

                // A new list on every call, so FilterWelnevikFieldList is replaced and never
                // appended to.
                List<FilterWELNEVIKField> welnevikList = new List<FilterWELNEVIKField>();
                ServiceCaller.CallHostService<ManageSubmissionRequest, ManageSubmissionResponse>(FilterManageSubmissionRequest, "FilterRequisitionsRequest", (r) =>
                {
                    try
                    {
                        // On failure the message is shown and RecordCount keeps its previous
                        // value, which then decides IsVisibleNoRecords.
                        if (r.ResultSuccess)
                        {
                            RecordCount = r.RecordCount;
                            // A fresh filter result replaces both the rows and the selection,
                            // while load-more and non-filter loads append.
                            if (fromFilterPage && !isFromLoadMore)

                            {
                                SelectedApproveOrDeclineSAReq.Clear();
                                ManageSubmissions.Clear();
                            }

                            foreach (var item in r.requisitionsInfo)
                            {
                                // The compare button appears only for requisitions with more than
                                // one submit whose permission check passes.
                                item.IsCompareButtonVisible = item.Submits > 1 && PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictcandidateaccess", item.RequisitionTypeID, 8);
                                // Rows are matched by ReqID, so a row that is already present is
                                // not added twice when pages overlap.
                                if (!ManageSubmissions.Any(p => p.ReqID == item.ReqID))
                                {
                                    ManageSubmissions.Add(item);
                                }
                            }
                            // This order is what BindFilterData relies on: index 0 business unit,
                            // 1 requisition name, 2 start date.
                            welnevikList.Add(r.BusinessUnit);
                            welnevikList.Add(r.ReqName);
                            welnevikList.Add(r.ReqStartDate);
                            // A reply with zero records keeps the captions from the last non-empty
                            // reply.
                            if (RecordCount > 0)
                            {
                                FilterWelnevikFieldList = welnevikList;
                            }

                        }
                        else
                        {
                            DialogService.ShowMessage(r);
                        }
                        IsVisibleNoRecords = RecordCount == 0;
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
                // Nothing to send: the busy mark is cleared here, as no callback will.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the screen state and session data into the filter view model so the filter page
        /// opens with captions, visibility, defaults and division choices.
        /// </summary>
        private void BindFilterData()
        {
            try
            {
                FilterManageSubmissionVM.IsDivision = App.UserSession.CurrentUserInfo.DivisionDropDownItemCount > 1;
                FilterManageSubmissionVM.IsFromApproveSA = IsFromApproveSA;
                // Shares the request object rather than copying it, so both view models see the
                // same filter values.
                FilterManageSubmissionVM.FilterManageSubmissionRequest = FilterManageSubmissionRequest;
                if (FilterWelnevikFieldList != null && FilterWelnevikFieldList.Count >= 1)
                {
                    FilterManageSubmissionVM.BusinessUnitCaption = FilterWelnevikFieldList[0].Caption;
                    // The business-unit filter is shown only on the approve screen and only when
                    // that field is marked visible.
                    FilterManageSubmissionVM.IsBusinessUnit = IsFromApproveSA && FilterWelnevikFieldList[0].IsVisible;
                    FilterManageSubmissionVM.ReqNameCaption = FilterWelnevikFieldList[1].Caption;
                    FilterManageSubmissionVM.IsReqNameVisible = FilterWelnevikFieldList[1].IsVisible;
                    if (FilterWelnevikFieldList.Count >= 2)
                    {
                        FilterManageSubmissionVM.ReqStartDateCaption = FilterWelnevikFieldList[2].Caption;
                        FilterManageSubmissionVM.IsReqStartDateVisible = FilterWelnevikFieldList[2].IsVisible;
                    }

                }

                // Keeps a requisition type chosen earlier and falls back to the session's
                // selection only when none is set.
                FilterManageSubmissionVM.SelectedRequisitionTypeName = !string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedRequisitionTypeName) ? FilterManageSubmissionVM.SelectedRequisitionTypeName : App.UserSession.SelectedRequisionType.Name;
                FilterManageSubmissionVM.SelectedRequisitionTypeID = !string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedRequisitionTypeID) ? FilterManageSubmissionVM.SelectedRequisitionTypeID : App.UserSession.SelectedRequisionType.Value;
                FilterManageSubmissionVM.DivisionList = App.UserSession.CurrentUserInfo.DivisionDropDownItems;
                // Builds a new collection from the session's division items, so the filter page's
                // selection list is its own collection.
                FilterManageSubmissionVM.SelectionList = new ObservableCollection<DropDownItem>(App.UserSession.CurrentUserInfo.DivisionDropDownItems);
                if (FilterManageSubmissionVM.SelectionList.Count > 1)
                {
                    FilterManageSubmissionVM.IsDivision = true;
                }

                if (FilterWelnevikFieldList != null && IsFromApproveSA)
                {
                    FilterManageSubmissionVM.IsBusinessUnit = FilterWelnevikFieldList[0].IsVisible;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Returns false with a message when no requisition type is chosen or the placeholder is
        /// still selected, or when both dates are given and ValidateMaxMin rejects them, in which
        /// case its message is returned.
        /// </summary>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            bool result = true;
            errorMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedRequisitionTypeName) || FilterManageSubmissionVM.SelectedRequisitionTypeName == CultureUtility.GetResxNameByValue("SelectWithDots"))
                {
                    errorMessage = CultureUtility.GetResxNameByValue("RequisitionType_Validation");
                    return false;
                }

                if (!string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedMinDate)
                    && !string.IsNullOrEmpty(FilterManageSubmissionVM.SelectedMaxDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterManageSubmissionVM.SelectedMinDate, FilterManageSubmissionVM.SelectedMaxDate, true, out errorMessage))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return result;
        }
    }
}
