/*
 * Backs a paged list of candidate submittals for one requisition, loaded from the host service,
 * with multi-select compare, per-candidate detail navigation and a separate filter screen.
 * LoadSumittalList builds FilterManageSubmittalsRequest from reqID and the current list size.
 * After ApplyCommand it also uses the values held by FilterManageSubmittalsListPageVM. Its
 * callback merges results into SubmittalsList and stores the response that HandleCompare and
 * DetailSubmittal read later. Selection lives in each item's ImageName: ImageSelectedCommand
 * toggles it, CandidateResetCommand clears it, and the page-level ImageName tracks whether every
 * item is selected. IsBusy keeps loads from overlapping and also gates the threshold, apply and
 * reset commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Manage Submittals List Page View Model
    /// </summary>
    public class ManageSubmittalsListPageViewModel : BaseListViewModel
    {
        #region Members
        /// <summary>
        /// Permission matrix copied from the current user's session in the constructor.
        /// </summary>
        CustomPermissionMatrix customPermissionMatrix;

        private bool isFromCompare { get; set; }

        private bool isFromSubmission { get; set; }

        /// <summary>
        /// Set false in the constructor for list mode, and true in DetailSubmittal just before
        /// navigating to a candidate.
        /// </summary>
        private bool isFromDetail { get; set; }

        private bool isFromInterviewPN { get; set; }

        /// <summary>
        /// Requisition key given to the constructor; written into every request and into the data
        /// handed to the compare and detail pages.
        /// </summary>
        private int reqID { get; set; }

        private int reqTypeID { get; set; }

        private string _reqName;

        public string ReqName
        {
            get { return _reqName; }
            set
            {
                this.SetProperty(ref _reqName, value);
            }
        }

        private Note _note;

        public Note Note
        {
            // Falls back to a new Note, so the property stays non-null even when the constructor's
            // cast yields null.
            get { return _note ?? (_note = new Note()); }
            set { _note = value; }
        }

        private List<DropDownItem> _cancelReasonCollection;

        public List<DropDownItem> CancelReasonCollection
        {
            get { return _cancelReasonCollection ?? (_cancelReasonCollection = new List<DropDownItem>()); }
            set { _cancelReasonCollection = value; }
        }

        private DropDownItem _selectedRescind;

        public DropDownItem SelectedRescind
        {
            get { return _selectedRescind ?? (_selectedRescind = new DropDownItem()); }
            set { _selectedRescind = value; }
        }

        private DropDownItem _selectedCancelReason;

        public DropDownItem SelectedCancelReason
        {
            get { return _selectedCancelReason; }
            set
            {
                this.SetProperty(ref _selectedCancelReason, value);
            }
        }

        private string _rescindComments;

        public string RescindComments
        {
            get { return _rescindComments; }
            set
            {
                this.SetProperty(ref _rescindComments, value);
            }
        }

        /// <summary>
        /// Last successful service response; null until a load succeeds. HandleCompare and
        /// DetailSubmittal read its status, org level and offer flags.
        /// </summary>
        private ManageSubmittalsResponse manageSubmittalsResponse { get; set; }

        private InterviewDetailsResponse interviewResponse { get; set; }

        private ObservableCollection<RequisitionSubmittal> _submittalsList;

        public ObservableCollection<RequisitionSubmittal> SubmittalsList
        {
            get { return _submittalsList ?? (_submittalsList = new ObservableCollection<RequisitionSubmittal>()); }
            set
            {
                this.SetProperty(ref _submittalsList, value);
            }
        }

        /// <summary>
        /// Accumulator where each response's items are deduplicated by ReqSubID; after a successful
        /// load SubmittalsList refers to this same collection, and a filter run replaces both with
        /// new empty ones.
        /// </summary>
        private ObservableCollection<RequisitionSubmittal> _tempsubmittalsList;

        public ObservableCollection<RequisitionSubmittal> TempSubmittalsList
        {
            get { return _tempsubmittalsList ?? (_tempsubmittalsList = new ObservableCollection<RequisitionSubmittal>()); }
            set
            {
                this.SetProperty(ref _tempsubmittalsList, value);
            }
        }

        /// <summary>
        /// One request object is reused across loads, so filter fields (score, dates, sort, name)
        /// set by the last Apply stay in place for later scroll loads, which rewrite only the
        /// paging, requisition, IsAllCandidates and user fields.
        /// </summary>
        private ManageSubmittalsRequest _filterManageSubmittalsRequest;

        public ManageSubmittalsRequest FilterManageSubmittalsRequest
        {
            get { return _filterManageSubmittalsRequest ?? (_filterManageSubmittalsRequest = new ManageSubmittalsRequest()); }
            set
            {
                this.SetProperty(ref _filterManageSubmittalsRequest, value);
            }
        }

        private RequisitionSubmittal _selectedRequisitionSubmittal = new RequisitionSubmittal();

        public RequisitionSubmittal SelectedRequisitionSubmittal
        {
            get
            {
                return _selectedRequisitionSubmittal;
            }
            set
            {
                // Null is ignored, so clearing the list selection keeps the previously chosen
                // submittal.
                if (value != null)
                {
                    this.SetProperty(ref _selectedRequisitionSubmittal, value);
                }
            }
        }

        /// <summary>
        /// Page-level selection marker: "blue_round.png" while any item is unselected, "Icon4.png"
        /// once every item carries it; recomputed by the handler attached to each loaded item.
        /// </summary>
        private string _imageName = "blue_round.png";

        public string ImageName
        {
            get
            {
                return _imageName;
            }

            set
            {
                this.SetProperty(ref _imageName, value);
            }
        }

        private string _cancelNote;

        public string CancelNote
        {
            get { return _cancelNote; }
            set
            {
                this.SetProperty(ref _cancelNote, value);
            }
        }

        public bool DisplayCandidateScore { get; set; }

        public string AgreementCaption { get; set; }

        private bool _isSearchIconVisible;

        public bool IsSearchIconVisible
        {
            get { return _isSearchIconVisible; }
            set
            {
                this.SetProperty(ref _isSearchIconVisible, value);
            }
        }

        private bool _noRecordsFoundLableVisible;

        public bool NoRecordsFoundLableVisible
        {
            get { return _noRecordsFoundLableVisible; }
            set
            {
                this.SetProperty(ref _noRecordsFoundLableVisible, value);
            }
        }

        FilterManageSubmittalsListPageViewModel _filterManageSubmittalsListPageVM = null;

        /// <summary>
        /// The getter creates the filter state on demand and the setter ignores null, so the
        /// property never returns null.
        /// </summary>
        public FilterManageSubmittalsListPageViewModel FilterManageSubmittalsListPageVM
        {
            get { return _filterManageSubmittalsListPageVM ?? (_filterManageSubmittalsListPageVM = new FilterManageSubmittalsListPageViewModel()); }
            set
            {
                if (value != null)
                {
                    this.SetProperty(ref _filterManageSubmittalsListPageVM, value);
                }
            }
        }

        #endregion

        #region Class Constructor

        /// <summary>
        /// ManageSubmittalsListPageViewModel constructor
        /// </summary>
        /// <param name="reqID"></param>
        /// <param name="reqName"></param>
        /// <param name="isFromSubmission"></param>
        /// <param name="reqTypeID"></param>
        /// <param name="showSearchIcon"></param>
        public ManageSubmittalsListPageViewModel(int reqID, string reqName = "", bool isFromSubmission = false, int reqTypeID = 0, bool showSearchIcon = false)
        {
            try
            {
                this.reqID = reqID;
                this.reqTypeID = reqTypeID;
                ReqName = reqName;
                // The as-cast gives null when the app-wide data is not a Note; the Note getter
                // then supplies an empty one.
                Note = App.ApplicationDataViewModel as Note;
                IsVisibleNoRecords = false;
                this.isFromSubmission = isFromSubmission;
                IsSearchIconVisible = showSearchIcon;
                IsFooterContentButtonsVisible = true;
                customPermissionMatrix = App.UserSession.CurrentUserInfo.CustomPermissionMatrix;
                // When opened from a submission, the constructor neither loads the list nor
                // creates ItemTresholdReachedCommand, which stays null.
                if (!this.isFromSubmission)
                {
                    isFromDetail = false;
                    isFromInterviewPN = false;
                    LoadSumittalList();
                    // Scroll loads pass true so ItemTreshold is not reset to 1; the can-execute
                    // check returns false while a load is in flight.
                    ItemTresholdReachedCommand = new Command((object obj) =>
                    {
                        LoadSumittalList(true);
                    },
                     (object _) => { return IsBusy != true; });
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        #endregion

        #region ICommand

        private ICommand _searchCommand;

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? (_searchCommand = new Command(() =>
                {
                    try
                    {
                        if (FilterManageSubmittalsListPageVM != null)
                        {
                            // Gives the filter page the same agreement caption that the last
                            // response's VendorNeutral flag selected.
                            FilterManageSubmittalsListPageVM.AgreementCaption = AgreementCaption;
                            AppNavigationService.NavigateTo(this, FilterManageSubmittalsListPageVM);
                        }
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set { _searchCommand = value; }
        }

        private ICommand _declineCommand;

        public ICommand DeclineCommand
        {
            get
            {
                // Declining runs UpdateInterview, which also resets the cancel note and reason for
                // the popup.
                return _declineCommand ?? (_declineCommand = new Command(UpdateInterview));
            }
            set { _declineCommand = value; }
        }

        private Command<int> _imageSelectedCommand;

        public Command<int> ImageSelectedCommand
        {
            get
            {
                return _imageSelectedCommand ?? (_imageSelectedCommand = new Command<int>((int reqSubID) =>
                {
                    try
                    {
                        // Only the first item with the given ReqSubID is toggled; an unknown id
                        // does nothing. The two image names are the item's unselected and selected
                        // states, which HandleCompare reads.
                        var itemSelected = SubmittalsList.FirstOrDefault(p => p.ReqSubID == reqSubID);
                        if (itemSelected != null)
                        {
                            itemSelected.ImageName = itemSelected.ImageName.Equals("blue_round.png") ? "Icon4.png" : "blue_round.png";
                        }
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set { _imageSelectedCommand = value; }
        }

        private ICommand _candidateResetCommand;

        public ICommand CandidateResetCommand
        {
            get
            {
                return _candidateResetCommand ?? (_candidateResetCommand = new Command((object obj) =>
                {
                    HandleAllReset();
                }));
            }
            set { _candidateResetCommand = value; }
        }

        private ICommand _compareCommand;

        public ICommand CompareCommand
        {
            get
            {
                return _compareCommand ?? (_compareCommand = new Command((object obj) =>
                {
                    try
                    {
                        HandleCompare();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set { _compareCommand = value; }
        }

        private Command<RequisitionSubmittal> _selectedSubmittalCommand;

        /// <summary>
        /// Selected Submittal Command
        /// </summary>
        public Command<RequisitionSubmittal> SelectedSubmittalCommand
        {
            get
            {
                return _selectedSubmittalCommand ?? (_selectedSubmittalCommand = new Command<RequisitionSubmittal>((RequisitionSubmittal item) =>
                {
                    try
                    {
                        SelectedRequisitionSubmittal = item;
                        DetailSubmittal();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set { _selectedSubmittalCommand = value; }
        }

        private ICommand _chooseReasonCommand;

        public ICommand ChooseReasonCommand
        {
            get
            {
                return _chooseReasonCommand ?? (_chooseReasonCommand = new Command(ChooseReason));
            }
            set { _chooseReasonCommand = value; }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        private ICommand _applyCommand;

        /// <summary>
        /// Applys the filter parameters 
        /// </summary>
        public ICommand ApplyCommand
        {
            get
            {
                return _applyCommand ?? (_applyCommand = new Command((object obj) =>
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        // Date bounds are checked before anything changes, so an invalid range
                        // leaves the list and filter flag untouched.
                        if (ValidateMaxMindate(out errorMessage))
                        {
                            // Setting IsFromFilter and emptying the list lets LoadSumittalList
                            // skip its everything-loaded exit and request from offset 1; the
                            // filter page is popped as soon as the request is sent, before the
                            // response arrives.
                            IsFromFilter = true;
                            SubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                            LoadSumittalList();
                            AppNavigationService.GoBack();
                        }
                        else
                        {
                            DialogService.InfoDailog(errorMessage);
                        }
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                },
                 (object _) => { return IsBusy != true; }));
            }
            set { _applyCommand = value; }
        }
        private ICommand _resetCommand;

        /// <summary>
        /// Resets the filter parameters 
        /// </summary>
        public ICommand ResetCommand
        {
            get
            {
                return _resetCommand ?? (_resetCommand = new Command((object obj) =>
                {
                    try
                    {
                        // Replacing the whole filter model clears every filter field; the list is
                        // not reloaded until Apply, and SearchCommand copies the caption again on
                        // the next open.
                        FilterManageSubmittalsListPageVM = new FilterManageSubmittalsListPageViewModel();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                },
                 (object _) => { return IsBusy != true; }));
            }
            set { _resetCommand = value; }
        }

        private bool ValidateMaxMindate(out string errorMessage)
        {
            bool success = true;
            errorMessage = string.Empty;
            try
            {
                // Only checked when both bounds are entered; one or no bound passes. An exception
                // is logged and the method still returns true.
                if (!string.IsNullOrEmpty(FilterManageSubmittalsListPageVM.MinReqSubSubmitDate) && !string.IsNullOrEmpty(FilterManageSubmittalsListPageVM.MaxReqSubSubmitDate) && !EntryTextValidation.ValidateMaxMin(FilterManageSubmittalsListPageVM.MinReqSubSubmitDate, FilterManageSubmittalsListPageVM.MaxReqSubSubmitDate, true, out errorMessage))
                {
                    success = false;
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
            return success;
        }
        #endregion

        #region Methods

        private void HandleCompare()
        {
            try
            {
                // Deferred query, evaluated again by Any, Count and the foreach; an item counts as
                // selected when its ImageName is "Icon4.png".
                var selectedCandidates = SubmittalsList.Where(p => p.ImageName.Equals("Icon4.png"));
                //Below condition validation is done at this position to send compare request with response.
                if (selectedCandidates.Any())
                {
                    int selectedCandidateCount = selectedCandidates.Count();
                    // Allowed selection is 2 to 5 inclusive: 6 shows the Req_Candidate_Compare
                    // alert, 1 shows the comparison validation alert, and so does 0 through the
                    // outer else.
                    if (selectedCandidateCount > 5)
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Req_Candidate_Compare"), "Alert");
                    }
                    else if (selectedCandidateCount < 2)
                    {
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Validation_Candidates_For_Comparision"), "Alert");
                    }
                    else
                    {
                        List<SelectCandidate> selectCandidate = new List<SelectCandidate>();
                        foreach (RequisitionSubmittal porp in selectedCandidates)
                        {
                            // Each chosen item passes its id, score and the localized Interviewed
                            // text that was built during loading.
                            selectCandidate.Add(new SelectCandidate() { ReqSubID = porp.ReqSubID, CandidateScore = porp.CandidateScore, Interviewd = porp.InterviewedString });
                        }
                        // Reads manageSubmittalsResponse, so a successful load must come first;
                        // IsFromCompare true and IsFromDetail false tell the next page how it was
                        // reached.
                        ManageSubmittalsInterviewData manageSubmittalsInterviewData = new ManageSubmittalsInterviewData()
                        {
                            ReqID = reqID,
                            ReqStatus = manageSubmittalsResponse.ReqStatusName,
                            IsFromSubmission = isFromSubmission,
                            IsFromDetail = false,
                            IsFromCompare = true,
                            ReqTypeID = reqTypeID,
                            RequireVendorToAcceptOffer = manageSubmittalsResponse.RequireVendorToAcceptOffer,
                            OrgLevelID = manageSubmittalsResponse.OrgLevelID,
                            PreQualifiedCandidateOnly = manageSubmittalsResponse.PreQualifiedCandidateOnly,

                        };
                        AppNavigationService.NavigateTo(new CompareCandidatePageViewModel(reqID, selectCandidate, manageSubmittalsResponse.OrgLevelID, manageSubmittalsResponse.RequireVendorToAcceptOffer, manageSubmittalsResponse.PreQualifiedCandidateOnly, ReqName, manageSubmittalsInterviewData, reqTypeID));

                    }
                }
                else
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Validation_Candidates_For_Comparision"), "Alert");
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        private void HandleAllReset()
        {
            try
            {
                ImageName = "blue_round.png";
                // Select is lazy; ToList forces it to run so the assignment reaches every item,
                // and the per-item handlers then leave the page marker at "blue_round.png".
                SubmittalsList.Select(c => { c.ImageName = "blue_round.png"; return c; }).ToList();
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        private void DetailSubmittal()
        {
            try
            {
                // Same data as HandleCompare builds, but flagged as a detail visit with
                // IsFromDetail true.
                var manageSubmittalsInterviewData = new ManageSubmittalsInterviewData
                {
                    ReqID = reqID,
                    ReqStatus = manageSubmittalsResponse.ReqStatusName,
                    IsFromSubmission = isFromSubmission,
                    IsFromDetail = true,
                    IsFromCompare = false,
                    ReqTypeID = reqTypeID,
                    RequireVendorToAcceptOffer = manageSubmittalsResponse.RequireVendorToAcceptOffer,
                    OrgLevelID = manageSubmittalsResponse.OrgLevelID,
                    PreQualifiedCandidateOnly = manageSubmittalsResponse.PreQualifiedCandidateOnly
                };
                isFromDetail = true;
                AppNavigationService.NavigateTo(new CandidateDetailPageViewModel(manageSubmittalsInterviewData, SelectedRequisitionSubmittal));
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        private void UpdateInterview()
        {
            try
            {
                DeclineCandidate();
                CancelNote = string.Empty; //To clear the Note on every modalpopup
                // With no reasons loaded, SelectedCancelReason keeps whatever value it had.
                if (CancelReasonCollection.Any())
                {
                    SelectedCancelReason = CancelReasonCollection.FirstOrDefault();//In case User changes the language when validated it message shouldn't be blank.
                }
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        /// <summary>
        /// Decline Candidate
        /// </summary>
        private void DeclineCandidate()
        {
        }

        private void ChooseReason()
        {

        }

        /// <summary>
        /// Loads the first page, the next page, or a filtered first page, and merges the results
        /// into SubmittalsList. The optional callback runs once the response has been handled.
        /// </summary>
        public void LoadSumittalList(bool _isFromLoadMore = false, Action callback = null)
        {
            // Re-entry guard. Scroll-triggered loads, Apply and the constructor can overlap, and a
            // second request while one is pending would append the same page twice. IsBusy is
            // cleared in the response callback's finally block, here on the early exit, or when
            // the request cannot be sent.
            if (IsBusy) return;
            IsBusy = true;
            // Everything is already held (for example 30 items with RecordCount 30), so no request
            // is sent. An empty list always gets past this check, which is how a first load and a
            // filter run start.
            if (SubmittalsList.Any() && SubmittalsList.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }
            try
            {

                if (SubmittalsList.Count <= 0 || SubmittalsList.Count < RecordCount || IsFromFilter == true)
                {

                    if (!_isFromLoadMore)
                    {
                        // Non-scroll loads reset ItemTreshold to 1; scroll loads leave it as it
                        // is.
                        ItemTreshold = 1;
                    }

                    FilterManageSubmittalsRequest.RequisitionID = reqID;
                    FilterManageSubmittalsRequest.IsAllCandidates = true;

                    if (IsFromFilter)
                    {
                        FilterManageSubmittalsRequest.Offset = 1;  //Since we are getting it from FilterVM.
                        int resultValue = 0;
                        // A non-numeric or empty score becomes 0: "75" is sent as 75, "abc" as 0.
                        FilterManageSubmittalsRequest.CandidateScore = int.TryParse(FilterManageSubmittalsListPageVM.CandidateScore, out resultValue) == true ? resultValue : 0;
                        FilterManageSubmittalsRequest.Interviewed = FilterManageSubmittalsListPageVM.Interviewed;
                        FilterManageSubmittalsRequest.Agreement = FilterManageSubmittalsListPageVM.Agreement;
                        FilterManageSubmittalsRequest.Name = FilterManageSubmittalsListPageVM.Name;
                        FilterManageSubmittalsRequest.ProposedBillRate = FilterManageSubmittalsListPageVM.ProposedBillRate;
                        // Empty dates are sent as DateTime.MinValue. Text is parsed by
                        // Convert.ToDateTime in the current culture; unparseable text throws, and
                        // the outer catch logs it and clears IsBusy.
                        FilterManageSubmittalsRequest.MinReqSubSubmitDate = !String.IsNullOrEmpty(FilterManageSubmittalsListPageVM.MinReqSubSubmitDate) ? Convert.ToDateTime(FilterManageSubmittalsListPageVM.MinReqSubSubmitDate) : DateTime.MinValue;
                        FilterManageSubmittalsRequest.MaxReqSubSubmitDate = !String.IsNullOrEmpty(FilterManageSubmittalsListPageVM.MaxReqSubSubmitDate) ? Convert.ToDateTime(FilterManageSubmittalsListPageVM.MaxReqSubSubmitDate) : DateTime.MinValue;
                        FilterManageSubmittalsRequest.SortColumnName = FilterManageSubmittalsListPageVM.SortBy;
                        FilterManageSubmittalsRequest.SortColumnText = FilterManageSubmittalsListPageVM.SortColumnText;
                        FilterManageSubmittalsRequest.IsSortInAscendingOrder = FilterManageSubmittalsListPageVM.IsSortInAscendingOrder;

                    }
                    else
                    {
                        // The offset is 1-based: with 20 items held, the next request starts at
                        // 21.
                        FilterManageSubmittalsRequest.Offset = SubmittalsList.Count + 1;
                    }

                    // Page size grows with the list: 0 to 9 items held gives 10, and 25 held gives
                    // 25/10 = 2, multiply 3, PageSize 30 with Offset 26. A filter run starts from
                    // an emptied list, so it asks for 10.
                    var total = SubmittalsList.Count >= 10 ? SubmittalsList.Count / 10 : 0;
                    var multiply = total + 1;
                    FilterManageSubmittalsRequest.PageSize = 10 * (multiply);

                    FilterManageSubmittalsRequest.LoggedonUser = App.UserSession.LoggedonUser;

                    // The response is handled later in this callback; IsBusy stays true until its
                    // finally block.
                    ServiceCaller.CallHostService<ManageSubmittalsRequest, ManageSubmittalsResponse>(FilterManageSubmittalsRequest, "FilterRequisitionSubmittalsRequest", (ManageSubmittalsResponse response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The VendorNeutral flag picks the caption resource, which is then
                                // pushed to the filter model and to every loaded item.
                                if (response.VendorNeutral)
                                {
                                    AgreementCaption = CultureUtility.GetResxNameByValue("MSP_Company");
                                }
                                else
                                {
                                    AgreementCaption = CultureUtility.GetResxNameByValue("Agreement");
                                }
                                FilterManageSubmittalsListPageVM.AgreementCaption = AgreementCaption;
                                manageSubmittalsResponse = response;
                                // Keeps only the prequalification, offer-acceptance and org-level
                                // flags of the response.
                                interviewResponse = new InterviewDetailsResponse()
                                {
                                    PreQualifiedCandidateOnly = response.PreQualifiedCandidateOnly,
                                    RequireVendorToAcceptOffer = response.RequireVendorToAcceptOffer,
                                    OrgLevelID = response.OrgLevelID
                                };

                                // Server total, compared against the list size by the guard at the
                                // top of the next load.
                                RecordCount = response.RecordCount;

                                // Filter results replace the list instead of appending; the flag
                                // is cleared so later scroll loads append again.
                                if (IsFromFilter == true)
                                {
                                    SubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                    TempSubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                                    IsFromFilter = false;
                                }

                                foreach (RequisitionSubmittal item in response.requisitionSubmittals)
                                {
                                    item.AgreementCaption = AgreementCaption;
                                    // A score of 85 becomes "85%"; an Interviewed value above 0
                                    // gives the localized Yes, and 0 or below gives No.
                                    item.CandidateScoreString = item.CandidateScore.ToString() + "%";
                                    item.InterviewedString = (item.Interviewed) > (0) ? CultureUtility.GetResxNameByValue("Yes") : CultureUtility.GetResxNameByValue("No");
                                    // An item whose ReqSubID is already held is skipped; the
                                    // fields set just above land on the new object, not on the
                                    // held one.
                                    if (!TempSubmittalsList.Any(p => p.ReqSubID == item.ReqSubID))
                                    {
                                        TempSubmittalsList.Add(item);
                                    }
                                    //Checking the Permission
                                    response.FilterSupplierBillRate.DisplayCandidateScore = item.DisplayCandidateScore;

                                    // Attached to every response item, including skipped
                                    // duplicates; any change of an item's ImageName recomputes the
                                    // page marker from SubmittalsList.
                                    item.PropertyChanged += (ea, sa) =>
                                    {
                                        if (sa.PropertyName == "ImageName")
                                        {
                                            {
                                                ImageName = SubmittalsList.Any(s => s.ImageName == "blue_round.png") ? "blue_round.png" : "Icon4.png";
                                            }
                                        }
                                    };
                                }
                                // After this, both properties hold the same collection, so later
                                // pages reach the visible list through TempSubmittalsList.Add.
                                SubmittalsList = TempSubmittalsList;
                                // Replaces the app-wide data with the supplier bill-rate part of
                                // the response; the constructor reads this slot as a Note.
                                App.ApplicationDataViewModel = response.FilterSupplierBillRate;
                                DisplayCandidateScore = response.FilterSupplierBillRate.DisplayCandidateScore;
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }

                            // Also evaluated after a failed result, using the last stored
                            // RecordCount.
                            NoRecordsFoundLableVisible = RecordCount > 0 ? false : true;
                        }
                        catch (Exception ex) { LoggerService.LogException(ex); }
                        finally
                        {
                            IsBusy = false;
                        }
                        // Runs after IsBusy is cleared, for both successful and failed results.
                        callback?.Invoke();
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }

        #endregion
    }
}
