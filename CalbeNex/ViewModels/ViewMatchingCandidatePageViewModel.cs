using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// ViewMatchingCandidatePageViewModel
    /// </summary>
    public class ViewMatchingCandidatePageViewModel : BaseListViewModel
    {
        #region Prvate Fields
        /// <summary>
        /// The open requisition
        /// </summary>
        private OpenRequisition openRequisition;
        /// <summary>
        /// The requisition name
        /// </summary>
        private string _reqName;
        /// <summary>
        /// The is visible no records
        /// </summary>
        private bool _isVisibleNoRecords;
        /// <summary>
        /// The matching candidate list
        /// </summary>
        private ObservableCollection<MatchingCandidate> _matchingCandidateList;
        /// <summary>
        /// The selected candidate
        /// </summary>
        private MatchingCandidate _selectedCandidate;
        /// <summary>
        /// This holds the submit-by date field that controls whether the submit link is shown, and
        /// it is passed on to the detail page.
        /// </summary>
        private CustomizedField _submitProposalsByDateDetail;
        private FilterViewAllCandidatePageViewModel _filterViewAllCandidateVM;
        private Command _searchCommand;
        private ICommand _resetCommand;
        /// <summary>
        /// The apply command
        /// </summary>
        private ICommand _applyCommand;
        /// <summary>
        /// The submit candidate command
        /// </summary>
        private ICommand _submitCandidateCommand;
        /// <summary>
        /// The selected candidate command
        /// </summary>
        private Command<MatchingCandidate> _selectedCandidateCommand;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the requisition identifier.
        /// </summary>
        /// <value>
        /// The req identifier.
        /// </value>
        private int ReqID { get; set; }
        /// <summary>
        /// Gets or sets the master supplier identifier.
        /// </summary>
        /// <value>
        /// The master supplier identifier.
        /// </value>
        private int MasterSupplierID { get; set; }
        /// <summary>
        /// This starts out true, and only a deadline that has passed turns it off.
        /// </summary>
        private bool _isSubmitButtonLinkVisible = true;
        public bool IsSubmitButtonLinkVisible
        {
            get { return _isSubmitButtonLinkVisible; }
            set
            {
                SetProperty(ref _isSubmitButtonLinkVisible, value);

            }
        }
        /// <summary>
        /// Gets or sets the name of the requisition.
        /// </summary>
        /// <value>
        /// The name of the requisition.
        /// </value>
        public string ReqName
        {
            get { return _reqName; }
            set
            {
                SetProperty(ref _reqName, value);

            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is all canidate visible no records.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is all canidate visible no records; otherwise, <c>false</c>.
        /// </value>
        public bool IsAllCanidateVisibleNoRecords
        {
            get { return _isVisibleNoRecords; }
            set
            {
                SetProperty(ref _isVisibleNoRecords, value);
            }
        }

        /// <summary>
        /// Gets or sets the matching candidate list.
        /// </summary>
        /// <value>
        /// The matching candidate list.
        /// </value>
        public ObservableCollection<MatchingCandidate> MatchingCandidateList
        {
            get { return _matchingCandidateList ?? (_matchingCandidateList = new ObservableCollection<MatchingCandidate>()); }
            set
            {
                SetProperty(ref _matchingCandidateList, value);
            }
        }

        /// <summary>
        /// Gets or sets the selected candidate.
        /// </summary>
        /// <value>
        /// The selected candidate.
        /// </value>
        public MatchingCandidate SelectedCandidate
        {
            get { return _selectedCandidate; }
            set
            {
                SetProperty(ref _selectedCandidate, value);
            }
        }

        public CustomizedField SubmitProposalsByDateDetail
        {
            get { return _submitProposalsByDateDetail ?? (_submitProposalsByDateDetail = new CustomizedField()); }
            set { SetProperty(ref _submitProposalsByDateDetail, value); }
        }
        public FilterViewAllCandidatePageViewModel FilterViewAllCandidateVM
        {
            // The filter view model is created on first use, with the matching-candidate fields
            // turned on.
            get { return _filterViewAllCandidateVM ?? (_filterViewAllCandidateVM = new FilterViewAllCandidatePageViewModel() { IsVisibalMatchingCandidateField = true }); }
            set { SetProperty(ref _filterViewAllCandidateVM, value); }
        }
        /// <summary>
        /// The item treshold reached command
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets the search command.
        /// </summary>
        /// <value>
        /// The search command.
        /// </value>
        public Command SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                 {
                     try
                     {
                         AppNavigationService.NavigateTo(this, FilterViewAllCandidateVM, false);
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex, true);
                     }
                 }));
            }
            set
            {
                _searchCommand = value;
            }
        }

        /// <summary>
        /// Gets or sets the reset command.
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
                         // Replacing the filter view model clears every criterion.
                         // IsVisibalMatchingCandidateField is set the same way as in the lazy
                         // getter, so the reset filter matches a freshly created one.
                         FilterViewAllCandidateVM = new FilterViewAllCandidatePageViewModel() { IsVisibalMatchingCandidateField = true };
                     }
                     catch (Exception ex)
                     {
                         LoggerService.LogException(ex, true);
                     }
                 }, _ => !IsBusy));
            }
            set
            {
                _resetCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets the apply command.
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
                        string error = string.Empty;
                        // Rebuild the list only when the filter passes validation. A failed check
                        // shows the error and leaves the current list and page state unchanged.
                        if (CheckValidation(out error))
                        {
                            IsFromFilter = true;
                            // Clearing the list before the load lets the filtered request start at
                            // offset 0, and lets the duplicate check compare against the new
                            // results only.
                            MatchingCandidateList = new ObservableCollection<MatchingCandidate>();
                            LoadAllCandidate();
                            // The load runs asynchronously through the service callback, so going
                            // back does not wait for the results to arrive.
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(error);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _applyCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets the submit candidate command.
        /// </summary>
        /// <value>
        /// The submit candidate command.
        /// </value>
        public ICommand SubmitCandidateCommand
        {
            get
            {
                return _submitCandidateCommand ?? (_submitCandidateCommand = new Command<int>(obj =>
                  {
                      try
                      {
                          // The command parameter is an int, which is handed to the submit page
                          // together with the requisition.
                          AppNavigationService.NavigateTo(new SubmitCandidatePageViewModel(obj, openRequisition));
                      }
                      catch (Exception ex)
                      {
                          LoggerService.LogException(ex, true);
                      }
                  }, _ => !IsBusy));
            }
            set
            {
                _submitCandidateCommand = value;
            }
        }
        /// <summary>
        /// Gets or sets the selected candidate command.
        /// </summary>
        /// <value>
        /// The selected candidate command.
        /// </value>
        public Command<MatchingCandidate> SelectedCandidateCommand
        {
            get
            {
                return _selectedCandidateCommand ?? (_selectedCandidateCommand = new Command<MatchingCandidate>(
                    item =>
                    {
                        try
                        {
                            SelectedCandidate = item;
                            // SelectedCandidate has just been set from the tapped item. A null
                            // item throws here, and the catch below logs it.
                            AppNavigationService.NavigateTo(new ViewMatchingCandidateDetailPageViewModel(SelectedCandidate.ReqCandID, this.ReqID, ReqName, openRequisition, SubmitProposalsByDateDetail));
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                    }));
            }
            set
            {
                _selectedCandidateCommand = value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewMatchingCandidatePageViewModel"/> class.
        /// </summary>
        /// <param name="reqDetails">The req details.</param>
        /// <param name="SubmitProposalsByDate">The submit proposals by date.</param>
        public ViewMatchingCandidatePageViewModel(OpenRequisition reqDetails, CustomizedField SubmitProposalsByDate)
        {
            try
            {
                openRequisition = reqDetails;
                this.TitleName = CultureUtility.GetResxNameByValue("Matching_Candidates");
                IsVisibleSearchIcon = true;
                IsVisibleGoBackIcon = true;
                SubmitProposalsByDateDetail = SubmitProposalsByDate;
                ReqID = reqDetails.ReqID;
                MasterSupplierID = reqDetails.MasterSupplierID;
                ReqName = reqDetails.RequisitionName;
                // LoadAllCandidate reads openRequisition and SubmitProposalsByDateDetail, so both
                // must be assigned before this call.
                LoadAllCandidate();
                ReqName = openRequisition.RequisitionName;
                // This is created after the first load. A threshold event that arrives while that
                // load is busy is blocked both by the CanExecute check and by the IsBusy guard
                // inside the load.
                ItemTresholdReachedCommand = new Command(obj => LoadAllCandidate(true), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        #endregion

        #region Prvate Methods
        /// <summary>
        /// Loads all candidate.
        /// </summary>
        private void LoadAllCandidate(bool _isFromLoadMore = false)
        {
            // A load is already in flight. Returning early keeps a scroll burst from sending
            // duplicate page requests with the same Offset.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            try
            {
            // Skip the fetch once the list already holds RecordCount items. An empty list never
            // counts as complete here, so the first load always runs, even when RecordCount still
            // holds 0.
            if (!(MatchingCandidateList.Any() && MatchingCandidateList.Count >= RecordCount))
            {
                // A filter apply must fetch even when the list looks complete, because it replaces
                // the list with new results.
                if (MatchingCandidateList.Count <= 0 || MatchingCandidateList.Count < RecordCount || IsFromFilter)
                {
                    // A fresh load or a filter apply re-arms the threshold. A load-more call
                    // leaves it alone so scrolling keeps paging.
                    if (!_isFromLoadMore)
                    {
                        ItemTreshold = 1;
                    }
                    var mCSReq = new FilterMatchingCandidatesRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        PageSize = 10,
                        RequisitionID = openRequisition.ReqID,
                        JobCategoryID = openRequisition.JobCategoryID,
                        MasterSupplierID = openRequisition.MasterSupplierID,
                        ClientID = App.UserSession.VendorContatcs.ClientID != 0 ? App.UserSession.VendorContatcs.ClientID : App.UserSession.CurrentUserInfo.ClientID
                    };

                    if (IsFromFilter)
                    {
                        // A filtered request starts again from the first page, since ApplyCommand
                        // has just emptied the list. A load-more continues after the items shown.
                        mCSReq.Offset = _isFromLoadMore ? MatchingCandidateList.Count : 0;
                        // An empty date string sends DateTime.MinValue rather than a date. A
                        // non-empty value must parse with Convert.ToDateTime under the current
                        // culture, or the exception is passed on after IsBusy is cleared.
                        mCSReq.MinRequisitionDateAvailable = !string.IsNullOrEmpty(FilterViewAllCandidateVM.MinAvailbaledDate) ? Convert.ToDateTime(FilterViewAllCandidateVM.MinAvailbaledDate) : DateTime.MinValue;
                        mCSReq.MaxRequisitionDateAvailable = !string.IsNullOrEmpty(FilterViewAllCandidateVM.MaxAvailbaledDate) ? Convert.ToDateTime(FilterViewAllCandidateVM.MaxAvailbaledDate) : DateTime.MinValue;
                        mCSReq.SortColumnName = FilterViewAllCandidateVM.SortBy;
                        mCSReq.IsSortInAscendingOrder = FilterViewAllCandidateVM.IsSortInAscendingOrder;
                        mCSReq.CandidateName = FilterViewAllCandidateVM.CandidateName;
                        mCSReq.DesiredPay = FilterViewAllCandidateVM.Desirepay;
                        mCSReq.ActiveSubmits = FilterViewAllCandidateVM.ActiveSubmits;
                        mCSReq.AcceptedOffers = FilterViewAllCandidateVM.AcceptedOffers;
                        // When no status is selected, a StatusID of 0 is sent.
                        mCSReq.StatusID = FilterViewAllCandidateVM.SelectedStatus != null ? FilterViewAllCandidateVM?.SelectedStatus?.StatusID : 0;


                    }
                    else
                    {
                        // The next page starts after the items already shown. For example, with 20
                        // items loaded and PageSize 10, the request asks for items 20 to 29.
                        mCSReq.Offset = MatchingCandidateList.Count;
                    }

                    ServiceCaller.CallHostService(mCSReq, "FilterMatchingCandidatesRequest", (FilterMatchingCandidatesResponse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                RecordCount = response.RecordCount;
                                foreach (var item in response.Candidates)
                                {
                                    item.SubmitReqButtonText = CultureUtility.GetResxNameByValue("Submit_to_Req") + ": " + openRequisition.RequisitionName;
                                    // Candidates whose ReqCandID is already in the list are
                                    // skipped, so an overlapping page cannot add the same
                                    // candidate twice.
                                    if (!MatchingCandidateList.Any(p => p.ReqCandID == item.ReqCandID))
                                        MatchingCandidateList.Add(item);
                                }
                                // The deadline from the latest response replaces the one passed to
                                // the constructor.
                                SubmitProposalsByDateDetail = response.SubmitProposalsByDate;
                                if (SubmitProposalsByDateDetail != null && SubmitProposalsByDateDetail.IsVisible && !string.IsNullOrEmpty(SubmitProposalsByDateDetail.FieldValue))
                                {
                                    // Once the submit-by date has passed, the submit link is
                                    // hidden. Nothing in this class sets it back to visible, so it
                                    // stays hidden for the life of this view model.
                                    if (Convert.ToDateTime(SubmitProposalsByDateDetail.FieldValue) < DateTime.Now)
                                    {
                                        IsSubmitButtonLinkVisible = false;
                                    }
                                }
                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
                            }
                            // RecordCount keeps its previous value when the call fails, so this
                            // shows the empty state based on the last known total.
                            IsAllCanidateVisibleNoRecords = RecordCount <= 0;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // IsBusy must be cleared on every path. Otherwise the commands stay
                            // disabled and every later load returns early.
                            IsBusy = false;
                        }
                    });
                }
            }
            else
            {
                // Nothing is left to fetch. Release the busy flag here because no callback will
                // clear it, and set the threshold to -1 so scrolling stops asking for more.
                IsBusy = false;
                ItemTreshold = -1;
            }
            }
            catch
            {
                // Clear the busy flag when the request fails before its callback is set up.
                IsBusy = false;
                throw;
            }
        }
        /// <summary>
        /// Min and max dates are compared only when both are filled in. If validation throws, the
        /// exception is logged and the method still returns true.
        /// </summary>
        bool CheckValidation(out string error)
        {
            bool isValid = true;
            error = string.Empty;
            try
            {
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
                LoggerService.LogException(ex, true);
            }
            return isValid;
        }
        #endregion
    }
}
