/*
 * Shows a paged list of the candidates for one open requisition, which a filter page can narrow.
 * The constructor loads the first page. The constructor, the scroll-threshold command and the
 * Apply command all go through LoadAllCandidate. That method builds a FilterAllCandidatesRequest,
 * calls the host service, and merges the returned candidates into AllCandidate in a callback.
 * IsBusy is set before each request and cleared in that callback, which keeps loads from
 * overlapping. FilterViewAllCandidateVM is one shared filter object: the filter page edits it,
 * each request reads it, and Reset replaces it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{

    public class ViewAllCandidatePageViewModel : BaseListViewModel
    {
        #region Constructor

        /// <summary>
        /// The requisition passed to the constructor. Its ReqID and RequisitionName go into every
        /// request, button caption and navigation below.
        /// </summary>
        private OpenRequisition openRequisition;

        public ViewAllCandidatePageViewModel(OpenRequisition reqDetails, CustomizedField submitByProposal)
        {
            try
            {
                openRequisition = reqDetails;
                // If null is passed here, the getter creates an empty CustomizedField on first
                // read, so later reads never see null.
                SubmitProposalsByDateDetail = submitByProposal;

                TitleName = CultureUtility.GetResxNameByValue("View_All_Candidates");
                IsVisibleSearchIcon = true;
                IsVisibleGoBackIcon = true;
                // Loads the first page at offset 0, before the load-more command exists. An
                // exception in any of these steps skips the steps after it and is logged by the
                // catch below.
                LoadAllCandidate();
                ReqName = openRequisition.RequisitionName;
                // Bound to the list's threshold event. The canExecute check and the IsBusy guard
                // in LoadAllCandidate both stop a second page request from starting while one is
                // still pending.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadAllCandidate(_isFromLoadMore: true);
                }, _ => !IsBusy);

                // Hides the submit link once the submit-by date has passed. A visible field whose
                // value is earlier than DateTime.Now (local time) sets the flag to false, while a
                // blank value or a later date leaves it true. A value that Convert.ToDateTime
                // cannot parse throws, and the catch logs it with a dialog.
                if (SubmitProposalsByDateDetail != null && SubmitProposalsByDateDetail.IsVisible)
                {
                    if (!String.IsNullOrEmpty(SubmitProposalsByDateDetail.FieldValue))
                    {
                        if (Convert.ToDateTime(SubmitProposalsByDateDetail.FieldValue) < DateTime.Now)
                        {
                            IsSubmitButtonLinkVisible = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, showDialogAlert: true);
            }
        }

        #endregion Constructor

        #region Private Properties

        /// <summary>
        /// Starts true, so the link shows unless the constructor finds that the deadline has
        /// passed; nothing else in this class changes it.
        /// </summary>
        private bool _isSubmitButtonLinkVisible = true;

        #endregion Private Properties

        #region Public Properties
        public bool IsSubmitButtonLinkVisible
        {
            get => _isSubmitButtonLinkVisible;
            set => SetProperty(ref _isSubmitButtonLinkVisible, value);
        }

        private ObservableCollection<SubmitCandidateResponse> _allCandidate;
        public ObservableCollection<SubmitCandidateResponse> AllCandidate
        {
            // Created on first read, so LoadAllCandidate can call Any and Count without a null
            // check.
            get => _allCandidate ?? (_allCandidate = new ObservableCollection<SubmitCandidateResponse>());
            set => SetProperty(ref _allCandidate, value);
        }

        private string _reqName;
        public string ReqName
        {
            get => _reqName;
            set => SetProperty(ref _reqName, value);
        }

        private SubmitCandidateResponse _selectedCandidate;
        public SubmitCandidateResponse SelectedCandidate
        {
            get => _selectedCandidate;
            set => SetProperty(ref _selectedCandidate, value);
        }

        private CustomizedField _submitProposalsByDateDetail;
        public CustomizedField SubmitProposalsByDateDetail
        {
            get => _submitProposalsByDateDetail ?? (_submitProposalsByDateDetail = new CustomizedField());
            set => SetProperty(ref _submitProposalsByDateDetail, value);
        }

        private FilterViewAllCandidatePageViewModel _filterViewAllCandidateVM;

        public FilterViewAllCandidatePageViewModel FilterViewAllCandidateVM
        {
            // Created lazily and then kept, so values entered on the filter page survive between
            // visits until Reset replaces the object.
            get => _filterViewAllCandidateVM ?? (_filterViewAllCandidateVM = new FilterViewAllCandidatePageViewModel());
            set => SetProperty(ref _filterViewAllCandidateVM, value);
        }

        private bool _isVisibleNoRecords;
        /// <summary>
        /// Set in the load callback from the server's RecordCount, not from how many items the list
        /// holds.
        /// </summary>
        public bool IsAllCanidateVisibleNoRecords
        {
            get => _isVisibleNoRecords;
            set => SetProperty(ref _isVisibleNoRecords, value);
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        #region commands
        private Xamarin.Forms.Command _searchCommand;

        public Xamarin.Forms.Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Xamarin.Forms.Command(() =>
                {
                    try
                    {
                        // Passes this view model and the shared filter object. The filter page
                        // edits that object, and ApplyCommand here reads it and then navigates
                        // back.
                        AppNavigationService.NavigateTo(this, FilterViewAllCandidateVM);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, showDialogAlert: true);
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
                return _resetCommand ?? (_resetCommand = new Command(obj =>
                {
                    try
                    {
                        // Only swaps in a fresh filter object. The loaded list and IsFromFilter
                        // stay as they are until Apply reloads.
                        FilterViewAllCandidateVM = new FilterViewAllCandidatePageViewModel();

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, showDialogAlert: true);
                    }

                }, _ => !IsBusy));
            }
            set { _resetCommand = value; }
        }

        private ICommand _applyCommand;

        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command(obj =>
                {
                    try
                    {
                        var errmsg = string.Empty;
                        // The date range is checked first. If it fails, the message is shown and
                        // nothing reloads.
                        if (CheckValidation(out errmsg))
                        {
                            // IsFromFilter stays true after this, so every later load-more request
                            // also applies the filter, continuing from the loaded count.
                            IsFromFilter = true;
                            // A new empty collection makes LoadAllCandidate skip its end-of-list
                            // check and request offset 0. For example, with 30 items loaded, the
                            // filtered reload restarts from item 0 rather than 30.
                            AllCandidate = new ObservableCollection<SubmitCandidateResponse>();
                            LoadAllCandidate();
                            // Navigates back right after the request is sent. The response arrives
                            // later in the callback and fills the new collection.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(errmsg, string.Empty);
                        }

                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, showDialogAlert: true);
                    }

                }, _ => !IsBusy));
            }
            set { _applyCommand = value; }
        }
        private ICommand _submitCandidateCommand;
        public ICommand SubmitCandidateCommand
        {
            get
            {
                return _submitCandidateCommand ?? (_submitCandidateCommand = new Command<int>(obj =>
                {
                    try
                    {
                        // The command parameter is an int supplied by the binding, forwarded with
                        // the requisition to the submit page.
                        AppNavigationService.NavigateTo(new SubmitCandidatePageViewModel(obj, openRequisition));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, showDialogAlert: true);
                    }
                }, _ => !IsBusy));
            }
            set { _submitCandidateCommand = value; }
        }

        private Command<SubmitCandidateResponse> _selectedCandidateCommand;
        public Command<SubmitCandidateResponse> SelectedCandidateCommand
        {
            get
            {
                return _selectedCandidateCommand ?? (_selectedCandidateCommand = new Command<SubmitCandidateResponse>(item =>
               {
                   try
                   {
                       SelectedCandidate = item;
                       // SelectedCandidate is set first. A null item then throws when ReqCandID is
                       // read, and the catch logs it.
                       AppNavigationService.NavigateTo(new ViewMatchingCandidateDetailPageViewModel(SelectedCandidate.ReqCandID, openRequisition.ReqID, openRequisition.RequisitionName, openRequisition, SubmitProposalsByDateDetail));
                   }
                   catch (Exception ex)
                   {
                       LoggerService.LogException(ex, showDialogAlert: true);
                   }
               }));
            }
            set { _selectedCandidateCommand = value; }
        }
        #endregion
        #endregion Public Properties

        #region Private member
        /// <summary>
        /// Fetches one page of 10 candidates and appends it to AllCandidate asynchronously. The
        /// method returns before the response arrives, and IsBusy stays true until the callback's
        /// finally clears it.
        /// </summary>
        private void LoadAllCandidate(bool _isFromLoadMore = false)
        {
            // Calls made while a load is running are dropped, not queued.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            // Stops paging once the list holds at least RecordCount items. For example, with
            // RecordCount 25, pages of 10, 10 and 5 bring the count to 25, and the next threshold
            // call ends here with ItemTreshold set to -1. IsBusy is cleared because it was set
            // just above.
            if (AllCandidate.Any() && AllCandidate.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            // Reaching this test means the list is either empty or shorter than RecordCount.
            if (AllCandidate.Count <= 0 || AllCandidate.Count < RecordCount || IsFromFilter)
            {
                if (!_isFromLoadMore)
                {
                    // A fresh load (from the constructor or Apply) resets the threshold to 1, so
                    // scrolling can trigger paging again after an earlier -1.
                    ItemTreshold = 1;
                }

                FilterAllCandidatesRequest FilterAllCandidatesRequest = new FilterAllCandidatesRequest()
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    PageSize = 10,
                    ReqID = openRequisition.ReqID,
                    MasterSupplierID = App.UserSession.CurrentUserInfo.MasterSupplierId
                };
                if (IsFromFilter)
                {
                    // Filtered loads start at 0 when fresh and continue from the loaded count when
                    // paging. With 20 filtered items loaded, the next request uses offset 20.
                    FilterAllCandidatesRequest.Offset = _isFromLoadMore ? AllCandidate.Count : 0;
                    try
                    {
                        // Blank date text becomes DateTime.MinValue for either bound; text that
                        // cannot be parsed throws.
                        FilterAllCandidatesRequest.MinRequisitionDateAvailable = !String.IsNullOrEmpty(FilterViewAllCandidateVM.MinAvailbaledDate) ? Convert.ToDateTime(FilterViewAllCandidateVM.MinAvailbaledDate) : DateTime.MinValue;
                        FilterAllCandidatesRequest.MaxRequisitionDateAvailable = !String.IsNullOrEmpty(FilterViewAllCandidateVM.MaxAvailbaledDate) ? Convert.ToDateTime(FilterViewAllCandidateVM.MaxAvailbaledDate) : DateTime.MinValue;
                    }
                    catch
                    {
                        // IsBusy is cleared before rethrowing so later loads are not blocked. The
                        // caller's catch logs the exception.
                        IsBusy = false;
                        throw;
                    }
                    FilterAllCandidatesRequest.SortColumnName = FilterViewAllCandidateVM.SortBy;
                    FilterAllCandidatesRequest.IsSortInAscendingOrder = FilterViewAllCandidateVM.IsSortInAscendingOrder;
                    FilterAllCandidatesRequest.Location = FilterViewAllCandidateVM.Location;
                    FilterAllCandidatesRequest.CandidateName = FilterViewAllCandidateVM.CandidateName;
                    // StatusID 0 is sent when no status is chosen.
                    FilterAllCandidatesRequest.StatusID = FilterViewAllCandidateVM.SelectedStatus != null ? FilterViewAllCandidateVM.SelectedStatus.StatusID : 0;

                }
                else
                    FilterAllCandidatesRequest.Offset = AllCandidate.Count;

                // The string names the host operation; the lambda runs when the response arrives.
                ServiceCaller.CallHostService<FilterAllCandidatesRequest, FilterAllCandidatesResponse>(
                        FilterAllCandidatesRequest,
                            "FilterAllCandidatesRequest",
                            response =>
                            {
                                try
                                {
                                    if (response.ResultSuccess)
                                    {
                                        // The server's total, which later calls compare with
                                        // AllCandidate.Count to decide whether to page further.
                                        RecordCount = response.RecordCount;
                                        foreach (var item in response.Candidates)
                                        {
                                            // The caption is set on every returned item, including
                                            // ones skipped below as duplicates.
                                            item.SubmitReqButtonText = CultureUtility.GetResxNameByValue("Submit_to_Req") + ": " + openRequisition.RequisitionName;
                                            // Items already present with the same ReqCandID are
                                            // skipped, so overlapping pages never add the same
                                            // candidate twice.
                                            if (!AllCandidate.Any(p => p.ReqCandID == item.ReqCandID))
                                            {
                                                AllCandidate.Add(item);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DialogService.ShowMessage(response);
                                    }

                                    // Runs after a failure too, using the RecordCount from the
                                    // last successful response.
                                    IsAllCanidateVisibleNoRecords = RecordCount <= 0;
                                }
                                catch (Exception ex)
                                {
                                    LoggerService.LogException(ex, showDialogAlert: true);
                                }
                                finally
                                {
                                    // Clears IsBusy even when handling the response throws, so the
                                    // next threshold event can load.
                                    IsBusy = false;
                                }
                            });
            }
        }
        #endregion
        /// <summary>
        /// Returns false with a message only when both dates are filled and ValidateMaxMin rejects
        /// them. A missing date returns true, and so does an exception, which is logged.
        /// </summary>
        bool CheckValidation(out string error)
        {
            var IsSuccess = true;
            error = string.Empty;
            try
            {
                // To validati date for available date
                if (!string.IsNullOrEmpty(FilterViewAllCandidateVM.MinAvailbaledDate) && !string.IsNullOrEmpty(FilterViewAllCandidateVM.MaxAvailbaledDate))
                {
                    if (!EntryTextValidation.ValidateMaxMin(FilterViewAllCandidateVM.MinAvailbaledDate, FilterViewAllCandidateVM.MaxAvailbaledDate, true, out error))
                    {
                        return false;
                    }

                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, showDialogAlert: true);
            }

            return IsSuccess;
        }
    }
}
