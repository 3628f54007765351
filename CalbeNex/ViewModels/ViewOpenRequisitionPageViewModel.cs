/*
 * Drives a paged, filterable list of open requisitions. The constructor and the list's
 * item-threshold command load ten records at a time through DisplayViewOpenRequisitionListPage,
 * which fills one reused FilterOpenRequisitionsRequest and merges the host service's reply into
 * ViewOpenRequisitionObj. The filter page works on FilterOpenReqVM, while its Apply and Reset
 * commands live here; Apply validates the criteria, empties the list and reloads from offset zero.
 * IsBusy allows one request at a time; a filter applied during a load is queued in isFilterPending
 * and rerun once the running call ends, and the stale reply is discarded.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
namespace CalbeNex.ViewModels
{
    public class ViewOpenRequisitionPageViewModel : BaseListViewModel
    {
        #region Variables
        /// <summary>
        /// Mode of the load now running, kept in a field so the service callback can tell a filter
        /// reload, which clears the list first, from a page append.
        /// </summary>
        bool isFromFilterPage = false;
        /// <summary>
        /// Set when a filter load is requested while another load is busy; the running callback
        /// then ignores its reply and, in its finally block, starts the filter load.
        /// </summary>
        bool isFilterPending = false;

        private ObservableCollection<OpenRequisition> _viewOpenRequisitionObj;
        public ObservableCollection<OpenRequisition> ViewOpenRequisitionObj
        {
            // Creates an empty collection on first read, so Count and Any in the loader never run
            // on null.
            get { return _viewOpenRequisitionObj ?? (_viewOpenRequisitionObj = new ObservableCollection<OpenRequisition>()); }
            set
            {
                SetProperty(ref _viewOpenRequisitionObj, value);
            }
        }

        private FilterViewOpenRequisitionPageViewModel _filterOpenReqVM;
        public FilterViewOpenRequisitionPageViewModel FilterOpenReqVM
        {
            get
            {
                return _filterOpenReqVM ?? (_filterOpenReqVM = new FilterViewOpenRequisitionPageViewModel());
            }
            set
            {
                SetProperty(ref _filterOpenReqVM, value);
            }
        }

        /// <summary>
        /// When true, the loader sends CandidateStatusId 0 with ManageSubmission true; a filter
        /// load sets it back to false.
        /// </summary>
        public bool InterviewFlag { get; set; }

        /// <summary>
        /// One request object is reused for every call, so criteria copied in by a filter load stay
        /// in effect for later pages until the next filter load overwrites them.
        /// </summary>
        private FilterOpenRequisitionsRequest _filterViewOpenRequisition;
        /// <summary>
        /// filter open requisition request
        /// </summary>
        public FilterOpenRequisitionsRequest FilterViewOpenRequisition
        {
            get
            {
                return _filterViewOpenRequisition ?? (_filterViewOpenRequisition = new FilterOpenRequisitionsRequest());
            }
            set
            {
                SetProperty(ref _filterViewOpenRequisition, value);
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        ///  Constructor
        /// </summary>
        public ViewOpenRequisitionPageViewModel(bool _isromFilter = false)
        {
            DetailPageHeader = CultureUtility.GetResxNameByValue("Open_Requisitions");
            // Appends the next page when the list reaches its threshold; cannot execute while a
            // load is busy.
            ItemTresholdReachedCommand = new Command((obj) =>
            {
                DisplayViewOpenRequisitionListPage(false);
            },
            (_) =>
            {
                return !IsBusy;
            });
            // First load; the offset is 0 because the collection is still empty.
            DisplayViewOpenRequisitionListPage(false);
        }



        public ICommand ItemTresholdReachedCommand { get; set; }
        #endregion


        #region Commands

        private OpenRequisition _selectedViewOpenRequisition;

        public OpenRequisition SelectedViewOpenRequisition
        {
            get
            {
                return _selectedViewOpenRequisition ?? (_selectedViewOpenRequisition = new OpenRequisition());
            }
            set
            {
                SetProperty(ref _selectedViewOpenRequisition, value);
            }
        }



        Command<OpenRequisition> _detailPageCommand;

        public Command<OpenRequisition> DetailPageCommand
        {
            // Opens the detail page for the tapped requisition; navigation errors are only logged.
            get { return _detailPageCommand ?? (_detailPageCommand = new Command<OpenRequisition>(item =>
            {
                try
                {
                    AppNavigationService.NavigateTo(new ViewOpenRequisitionDetailPageViewModel(item));
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }


            },
            (_) =>
            {
                return !IsBusy;
            }
            )); }
            set { _detailPageCommand = value; }
        }

        Command _searchCommand;
        public Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        // Hands this view model to the filter page together with FilterOpenReqVM,
                        // whose fields Apply later reads.
                        AppNavigationService.NavigateTo(this,FilterOpenReqVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set { _searchCommand = value; }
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
                        // With valid criteria, IsFromFilter is set so later paging keeps the
                        // filter values instead of session defaults; otherwise the validation
                        // message is shown and the filter page stays open.
                        if (ValidateFilterRequest(out errorMessage))
                        {
                            IsFromFilter = true;
                            // The loader returns early when the list already holds RecordCount
                            // rows and no reload is required, so a full list could block the
                            // filter request; an empty one always lets it through.
                            ViewOpenRequisitionObj = new ObservableCollection<OpenRequisition>();
                            DisplayViewOpenRequisitionListPage(true);
                            // Goes back once the request has been sent; the list is filled in the
                            // service callback.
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
                }, (_) =>
                {
                    return !IsBusy;
                }));
            }
            set { _applyCommand = value; }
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
                        // Replaces the filter view model with a new instance, dropping every
                        // entered criterion; the list is not reloaded until Apply runs.
                        FilterOpenReqVM = new FilterViewOpenRequisitionPageViewModel();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) =>
                {
                    return !IsBusy;
                }));
            }
            set { _resetCommand = value; }
        }

        private ICommand _matchingCandidateCommand;
        public ICommand MatchingCandidateCommand
        {
            get
            {
                return _matchingCandidateCommand ?? (_matchingCandidateCommand = new Command<OpenRequisition>((obj) =>
                {
                    try
                    {
                        // Opens the matching-candidate page for the given requisition, passing
                        // null as the second argument.
                        AppNavigationService.NavigateTo(new ViewMatchingCandidatePageViewModel(obj, null));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) =>
                {
                    return !IsBusy;
                }));
            }
            set { _matchingCandidateCommand = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Assign result to the list
        /// </summary>
        public void DisplayViewOpenRequisitionListPage(bool fromFilterPage)
        {
            // Sends one request for ten records and merges the reply; fromFilterPage true restarts
            // at offset 0 and replaces the list, false appends after the rows already shown.
            try
            {
                // A call while busy is dropped, except that a filter load is remembered and
                // replayed by the running call's finally block.
                if (IsBusy)
                {
                    if (fromFilterPage) isFilterPending = true;
                    return;
                }
                IsBusy = true;
                isFromFilterPage = fromFilterPage;

                // Example: with 20 rows shown, a scroll load asks for offset 20 and page size 10,
                // that is rows 21 to 30.
                FilterViewOpenRequisition.Offset = fromFilterPage ? 0 : ViewOpenRequisitionObj.Count;
                FilterViewOpenRequisition.PageSize = 10;

                // All records from the last reply are loaded, e.g. 37 rows with RecordCount 37;
                // ItemTreshold becomes -1 and IsBusy is cleared here because no callback will run
                // to clear it.
                if (ViewOpenRequisitionObj.Any() && ViewOpenRequisitionObj.Count >= RecordCount && !IsReloadRequired)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }

                // Interview mode sends candidate status 0 with ManageSubmission set; otherwise
                // ManageSubmission is sent false.
                if (this.InterviewFlag)
                {
                    FilterViewOpenRequisition.CandidateStatusId = 0;
                    FilterViewOpenRequisition.ManageSubmission = this.InterviewFlag;
                }
                else
                {
                    FilterViewOpenRequisition.ManageSubmission = false;
                }
                // Same completeness test as above, except that a filter load always goes ahead.
                if (!(ViewOpenRequisitionObj.Count > 0 && ViewOpenRequisitionObj.Count >= RecordCount && !(isFromFilterPage)))
                {

                    FilterViewOpenRequisition.LoggedonUser = App.UserSession.LoggedonUser;
                    FilterViewOpenRequisition.ContactID = App.UserSession.CurrentUserInfo.ContactID;
                    FilterViewOpenRequisition.PageSize = 10;
                    // Unfiltered loads take vendor and requisition type from the session; once
                    // IsFromFilter is set this is skipped, so paging does not overwrite the
                    // applied filter.
                    if (!isFromFilterPage && !IsFromFilter)
                    {
                        // With no vendor contact in the session, VendorID is 0 and the vendor name
                        // null.
                        FilterViewOpenRequisition.VendorID = App.UserSession.VendorContatcs != null ? App.UserSession.VendorContatcs.VendorID : 0;
                        FilterViewOpenRequisition.SelectVendorName = App.UserSession.VendorContatcs?.VendorName;
                        if (App.UserSession.SelectedRequisionType != null)
                        {
                            FilterViewOpenRequisition.SelectRequisitionTypeName = App.UserSession.SelectedRequisionType.Name;
                            FilterViewOpenRequisition.RequisitionTypeID = Convert.ToInt32(App.UserSession.SelectedRequisionType.Value);
                        }
                    }
                    else if (isFromFilterPage)
                    {
                        // Copies the filter page's criteria: blank text becomes 0 for numbers and
                        // DateTime.MinValue for dates, and the "select" placeholder for sorting
                        // becomes an empty column name. Clearing InterviewFlag makes later pages
                        // of this filter skip interview mode.
                        InterviewFlag = false;
                        FilterViewOpenRequisition.RequisitionName = FilterOpenReqVM.SelectedReqName;
                        FilterViewOpenRequisition.ReqID = !string.IsNullOrEmpty(FilterOpenReqVM.SelectedReqID) ? Convert.ToInt32(FilterOpenReqVM.SelectedReqID) : 0;
                        FilterViewOpenRequisition.MinStartDate = !string.IsNullOrEmpty(FilterOpenReqVM.SelectedMinDate) ? Convert.ToDateTime(FilterOpenReqVM.SelectedMinDate) : DateTime.MinValue;
                        FilterViewOpenRequisition.MaxStartDate = !string.IsNullOrEmpty(FilterOpenReqVM.SelectedMaxDate) ? Convert.ToDateTime(FilterOpenReqVM.SelectedMaxDate) : DateTime.MinValue;
                        FilterViewOpenRequisition.MinEndDate = !string.IsNullOrEmpty(FilterOpenReqVM.SelectedEndMinDate) ? Convert.ToDateTime(FilterOpenReqVM.SelectedEndMinDate) : DateTime.MinValue;
                        FilterViewOpenRequisition.MaxEndDate = !string.IsNullOrEmpty(FilterOpenReqVM.SelectedEndMaxDate) ? Convert.ToDateTime(FilterOpenReqVM.SelectedEndMaxDate) : DateTime.MinValue;
                        FilterViewOpenRequisition.CandidateStatusId = FilterOpenReqVM.SelectedStatusID;
                        FilterViewOpenRequisition.SortColumnName = string.IsNullOrEmpty(FilterOpenReqVM.SortBy) || FilterOpenReqVM.SortBy == (CultureUtility.GetResxNameByValue("SelectWithDots")) ? "" : FilterOpenReqVM.SortBy;
                        FilterViewOpenRequisition.IsSortInAscendingOrder = FilterOpenReqVM.IsSortInAscendingOrder;
                        FilterViewOpenRequisition.Offset = fromFilterPage ? 0 : ViewOpenRequisitionObj.Count;
                        FilterViewOpenRequisition.PageSize = 10;
                        FilterViewOpenRequisition.ContactID = App.UserSession.CurrentUserInfo.ContactID;

                        FilterViewOpenRequisition.RequisitionTypeID = int.Parse(FilterOpenReqVM.SelectedRequisitionTypeID);
                        FilterViewOpenRequisition.Offset = fromFilterPage ? 0 : ViewOpenRequisitionObj.Count;
                        FilterViewOpenRequisition.SubmittedCandidatesCount = !string.IsNullOrEmpty(FilterOpenReqVM.SubmitCount) ? int.Parse(FilterOpenReqVM.SubmitCount) : 0;
                        FilterViewOpenRequisition.MatchingCandidatesCount = !string.IsNullOrEmpty(FilterOpenReqVM.MatchingCandidateCount) ? int.Parse(FilterOpenReqVM.MatchingCandidateCount) : 0;
                        FilterViewOpenRequisition.TargetRate = FilterOpenReqVM.Targetrate;

                    }

                    ServiceCaller.CallHostService<FilterOpenRequisitionsRequest, FilterOpenRequisitionsResponse>(FilterViewOpenRequisition, "FilterOpenRequisitionsRequest", response =>
                    {
                        try
                        {
                            // A filter load was queued while this request ran, so this reply
                            // answers old criteria; it is dropped and the finally block starts the
                            // filter load.
                            if (isFilterPending) return;
                            if (response.ResultSuccess)
                            {
                                // The total from the reply drives the completeness checks on the
                                // next call.
                                RecordCount = response.RecordCount;
                                if (isFromFilterPage)
                                {
                                    ViewOpenRequisitionObj.Clear();
                                }
                                foreach (var item in response.Requisitions)
                                {
                                    // Example: MatchingCandidatesCount 3 shows the compare line
                                    // and builds the label "3-" followed by the localized
                                    // Matching_Candidates text; rows with 0 keep their defaults.
                                    if (item.MatchingCandidatesCount > 0)
                                    {
                                        item.IsCompareLineVisible = true;
                                        item.MatchingCandidatesCountwithLabel = item.MatchingCandidatesCount.ToString() + "-" + CultureUtility.GetResxNameByValue("Matching_Candidates");
                                    }

                                    // A ReqID already in the list is skipped, so rows returned
                                    // again in a later page are not added twice.
                                    if (ViewOpenRequisitionObj.Any(s => (s.ReqID == item.ReqID)) == false)
                                    {
                                        ViewOpenRequisitionObj.Add(item);
                                    }
                                }
                            }
                            else
                            {
                                // Only the first result message is shown.
                                DialogService.InfoDailog(response.ResultMessages[0].Message, "");
                            }
                            // After a failed reply RecordCount keeps its previous value, so this
                            // reflects the last successful total.
                            IsVisibleNoRecords = (RecordCount == 0);
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // Cleared whether the reply succeeded, failed or threw; the queued
                            // filter load starts only after this, so it passes the busy guard.
                            IsBusy = false;
                            if (isFilterPending)
                            {
                                isFilterPending = false;
                                DisplayViewOpenRequisitionListPage(true);
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // An error while building or sending the request releases the busy flag, so later
                // loads are not blocked, and shows the generic technical-problem message.
                LoggerService.LogException(ex);
                IsBusy = false;
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Technical_Problem"), "");
            }
        }


        /// <summary>
        /// Returns false with a localized message when no requisition type is chosen, or when a
        /// start-date or end-date range fails ValidateMaxMin; each range is checked only when both
        /// of its dates are filled. An exception is logged and validation passes.
        /// </summary>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            bool validateSearch = true;
            errorMessage = string.Empty;
            try
            {
                if (String.IsNullOrEmpty(FilterOpenReqVM.SelectedRequisitionTypeName) || FilterOpenReqVM.SelectedRequisitionTypeName == CultureUtility.GetResxNameByValue("SelectWithDots"))
                {

                    errorMessage = CultureUtility.GetResxNameByValue("RequisitionType_Validation");
                    return false;
                }
                if (!string.IsNullOrEmpty(FilterOpenReqVM.SelectedMinDate) && !string.IsNullOrEmpty(FilterOpenReqVM.SelectedMaxDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterOpenReqVM.SelectedMinDate, FilterOpenReqVM.SelectedMaxDate, true, out errorMessage))
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(FilterOpenReqVM.SelectedEndMinDate) && !string.IsNullOrEmpty(FilterOpenReqVM.SelectedEndMaxDate)
                    && !EntryTextValidation.ValidateMaxMin(FilterOpenReqVM.SelectedEndMinDate, FilterOpenReqVM.SelectedEndMaxDate, true, out errorMessage))
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            return validateSearch;
        }
        #endregion
    }
}
