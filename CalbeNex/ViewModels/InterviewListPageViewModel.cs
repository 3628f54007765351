/*
 * Drives the interview list screen. It pages interviews from the host service ten at a time,
 * applies the filter values held in an InterviewFilterPageViewModel, and opens the right detail
 * screen for a tapped interview. The constructor performs the first load; after that, the
 * threshold command appends further pages and the apply command restarts from offset zero.
 * LoadInterviews and RequestInterview share IsBusy, which is set before each service call and
 * cleared in the response's finally block, and every command's can-execute returns false while it
 * is set. IsFirstLoad, IsFromFilter and RecordCount carry paging and filter state from one load to
 * the next.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// InterviewList Page View Model
    /// </summary>
    public class InterviewListPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// Backing field for the filter view model whose values LoadInterviews turns into request
        /// fields; the search command navigates to it and the reset command replaces it.
        /// </summary>
        private InterviewFilterPageViewModel _filterInterviewsListVM;

        /// <summary>
        /// The _interviews
        /// </summary>
        private ObservableCollection<Interview> _interviews;

        /// <summary>
        /// Message center visibility starts as true but is recomputed in the constructor from the
        /// current user's in-app message settings, while the primary manager flag starts as false.
        /// </summary>
        private bool _isMessageCenterVisible = true, _isPrimaryManagerVisible;

        /// <summary>
        /// Holds the interview the user tapped, or the one passed in from a push, and is the first
        /// source RequestInterview uses for its ids.
        /// </summary>
        private Interview _selectedInterview;

        /// <summary>
        /// Starts as true, so any binding shows the detail area until something sets it otherwise.
        /// </summary>
        private bool _isDetailVisible = true;

        #endregion Private Variables

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is from message center.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is from message center; otherwise, <c>false</c>.
        /// </value>
        public bool IsFromMessageCenter { get; set; }

        /// <summary>
        /// Kept from the constructor; the message-center branch of LoadInterviews runs only when
        /// this is non-null and IsFromMessageCenter is set.
        /// </summary>
        public MessageInfo MessageInfo { get; set; }

        /// <summary>
        /// True when the current user is a vendor at the moment an interview is tapped;
        /// NextInterviewScreen uses it to choose between the edit, request and supplier pages.
        /// </summary>
        public bool IsFromSubmission { get; set; }

        /// <summary>
        /// Holds the last successful details response from RequestInterview, which is then passed
        /// to whichever page NextInterviewScreen opens; it is also the fallback source of ReqID and
        /// ReqSubID when no interview is selected.
        /// </summary>
        public InterviewDetailsResponse InterviewDetailsResponse { get; set; }

        /// <summary>
        /// Gets or sets the filter interviews list vm.
        /// </summary>
        /// <value>
        /// The filter interviews list vm.
        /// </value>
        public InterviewFilterPageViewModel FilterInterviewsListVM
        {
            // The lazy getter builds a filter with no message info when none has been assigned
            // yet, so LoadInterviews and the validation never read a null filter.
            get => _filterInterviewsListVM ?? (_filterInterviewsListVM = new InterviewFilterPageViewModel(null, false));
            set => SetProperty(ref _filterInterviewsListVM, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is first load.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is first load; otherwise, <c>false</c>.
        /// </value>
        private bool IsFirstLoad { get; set; }

        /// <summary>
        /// Gets or sets the interviews.
        /// </summary>
        /// <value>
        /// The interviews.
        /// </value>
        public ObservableCollection<Interview> Interviews
        {
            // The lazy getter means Any() and Count in LoadInterviews work even before the first
            // page arrives; replacing the collection through the setter raises a change
            // notification so the list rebinds.
            get => _interviews ?? (_interviews = new ObservableCollection<Interview>());
            set => SetProperty(ref _interviews, value);
        }

        public bool IsMessageCenterVisible
        {
            get => _isMessageCenterVisible;
            set => SetProperty(ref _isMessageCenterVisible, value);
        }

        public bool IsPrimaryManagerVisible
        {
            get => _isPrimaryManagerVisible;
            set => SetProperty(ref _isPrimaryManagerVisible, value);
        }

        /// <summary>
        /// Gets or sets the selected interview.
        /// </summary>
        /// <value>
        /// The selected interview.
        /// </value>
        public Interview SelectedInterview
        {
            get => _selectedInterview;
            set => SetProperty(ref _selectedInterview, value);
        }

        public bool IsDetailVisible
        {
            get => _isDetailVisible;
            set => SetProperty(ref _isDetailVisible, value);
        }

        #endregion Public Properties

        #region Commands

        /// <summary>
        /// Each backing field is created on the first get, so every binding reuses the same command
        /// instance unless a setter replaces it.
        /// </summary>
        private ICommand _detailPageNavigationCommand, _resetCommand, _applyCommand, _searchCommand, _messageCentreNavigationCommand;

        /// <summary>
        /// Gets or sets the detail page navigation command.
        /// </summary>
        /// <value>
        /// The detail page navigation command.
        /// </value>
        public ICommand DetailPageNavigationCommand
        {
            // Records the tapped interview and the vendor flag before calling RequestInterview,
            // because both the request ids and the later screen choice read them.
            get => _detailPageNavigationCommand ??
                   (_detailPageNavigationCommand = new Command<Interview>(obj =>
                   {
                       try
                       {
                           SelectedInterview = obj;
                           // Recomputed on every tap, so a flag cleared by NextInterviewScreen is
                           // restored for the next vendor tap.
                           IsFromSubmission = App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor ? true : false;
                           // Uses the defaults, action -1 and not from push; for a vendor, whose
                           // flag was just set, NextInterviewScreen then opens the request page
                           // unless the action is 4.
                           RequestInterview();
                       }
                       catch (Exception exe)
                       {
                           LoggerService.LogException(exe, true);
                       }
                   }, _ => !IsBusy));
            set => _detailPageNavigationCommand = value;
        }

        /// <summary>
        /// Gets or sets the reset command.
        /// </summary>
        /// <value>
        /// The reset command.
        /// </value>
        public ICommand ResetCommand
        {
            // Replaces the filter view model with a fresh one that has no message info, which
            // discards every filter choice; the list itself is not reloaded until apply is used.
            get => _resetCommand ??
                   (_resetCommand = new Command(obj =>
                   {
                       try
                       {
                           // Assigning through the property raises a change notification so that
                           // filter bindings pick up the empty view model.
                           FilterInterviewsListVM = new InterviewFilterPageViewModel(null, false);
                       }
                       catch (Exception exe)
                       {
                           LoggerService.LogException(exe, true);
                       }
                   }, _ => !IsBusy));
            set => _resetCommand = value;
        }

        /// <summary>
        /// Gets or sets the apply command.
        /// </summary>
        /// <value>
        /// The apply command.
        /// </value>
        public ICommand ApplyCommand
        {
            // Validates the date range first and, if it fails, shows the returned message in a
            // dialog without reloading or navigating back.
            get => _applyCommand ??
                   (_applyCommand = new Command(obj =>
                   {
                       try
                       {
                           string errorMessage = string.Empty;
                           if (ValidateFilterRequest(out errorMessage))
                           {
                               // Setting IsFromFilter before the load makes LoadInterviews request
                               // offset 0 and reset ItemTreshold to 1; the response handler clears
                               // the flag so later pages use the list count as the offset again.
                               IsFromFilter = true;
                               // Emptying the list keeps the early-return check in LoadInterviews
                               // from stopping a filtered reload when the old list was already
                               // complete.
                               Interviews = new ObservableCollection<Interview>();
                               LoadInterviews();
                               // Returns from the filter page to the list.
                               AppNavigationService.GoBack();
                           }
                           else
                           {
                               DialogService.InfoDailog(errorMessage, string.Empty);
                           }
                       }
                       catch (Exception e)
                       {
                           LoggerService.LogException(e, true);
                       }
                   }, _ => !IsBusy));
            set => _applyCommand = value;
        }

        /// <summary>
        /// Gets or sets the search command.
        /// </summary>
        /// <value>
        /// The search command.
        /// </value>
        public ICommand SearchCommand
        {
            // Opens the filter page for the current filter view model, passing this view model as
            // the page it is opened from.
            get => _searchCommand ??
                   (_searchCommand = new Command(obj =>
                   {
                       try
                       {
                           AppNavigationService.NavigateTo(this, FilterInterviewsListVM, false);
                       }
                       catch (Exception exe)
                       {
                           LoggerService.LogException(exe, true);
                       }
                   }, _ => !IsBusy));
            set => _searchCommand = value;
        }

        /// <summary>
        /// Assigned in the constructor to load the next page with isFromLoadMore set, which leaves
        /// ItemTreshold unchanged.
        /// </summary>
        public ICommand ItemTresholdReachedCommand { get; set; }

        public ICommand MessageCentreNavigationCommand
        {
            // Vendors go to an agreement selection page shown with its hamburger icon and without
            // the search icon; every other user type goes straight to the message center list.
            get => _messageCentreNavigationCommand ??
                   (_messageCentreNavigationCommand = new Command(obj =>
                   {
                       try
                       {
                           if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor)
                           {
                               AppNavigationService.NavigateTo(new MessageCenterAgreementSelectionPageViewModel
                               {
                                   IsVisibleHamburgerIcon = true,
                                   IsVisibleSearchIcon = false
                               }, new TelnotraSelectionWithHeaderPageViewModel(),false);
                           }
                           else
                           {
                               AppNavigationService.NavigateTo(new MessageCenterListPageViewModel(null), false);
                           }
                       }
                       catch (Exception exe)
                       {
                           LoggerService.LogException(exe, true);
                       }
                   }, _ => !IsBusy));
            set => _messageCentreNavigationCommand = value;
        }

        #endregion Commands

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterviewListPageViewModel"/> class.
        /// </summary>
        /// <param name="messageInfo">The message information.</param>
        /// <param name="isFromMessageCenter">if set to <c>true</c> [is from message center].</param>
        /// <param name="isFromPush">if set to <c>true</c> [is from push].</param>
        /// <param name="interview">The interview.</param>
        public InterviewListPageViewModel(MessageInfo messageInfo = null, bool isFromMessageCenter = false, bool isFromPush = false, Interview interview = null)
        {
            try
            {
                // The header and message center flag are set first so they are ready before the
                // first load starts.
                DetailPageHeader = CultureUtility.GetResxNameByValue("Interviews");
                IsMessageCenterVisible = App.UserSession.CurrentUserInfo.InAppMessage != null &&
                                         App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter;
                // Builds the filter view model with the message info, because the message-center
                // branch of LoadInterviews reads its RequisitionID and CandidateLastName.
                FilterInterviewsListVM = new InterviewFilterPageViewModel(messageInfo, isFromMessageCenter);
                IsFromMessageCenter = isFromMessageCenter;
                MessageInfo = messageInfo;
                // A normal first load uses the default query in LoadInterviews, not the filter
                // values.
                IsFirstLoad = true;
                // A push goes straight to the filter branch: the interview's ReqID, as text,
                // becomes the requisition filter and the interview is preselected; with no
                // interview the requisition filter is null.
                if (isFromPush)
                {
                    IsFirstLoad = false;

                    FilterInterviewsListVM.Requisition = interview != null ? interview.ReqID.ToString() : null;
                    SelectedInterview = interview;
                }
                // The first page is requested before the threshold command exists.
                LoadInterviews();
                // The load-more command is refused while a load is running, and LoadInterviews
                // also returns at once when IsBusy is set.
                ItemTresholdReachedCommand = new Command(obj =>
                {
                    LoadInterviews(true);
                }, _ => !IsBusy);
            }
            catch (Exception exc)
            {
                LoggerService.LogException(exc, true);
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Loads the interviews.
        /// </summary>
        /// <param name="isFromLoadMore">if set to <c>true</c> [is from load more].</param>
        /// <param name="callback">The callback invoked when loading has finished.</param>
        public void LoadInterviews(bool isFromLoadMore = false, Action callback = null)
        {
            // Stops overlapping calls; the flag is cleared either in the early-return branch below
            // or in the finally block of the response handler.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // All pages are loaded when the list is non-empty, its count equals the server's
            // RecordCount and no reload is required. For example, with 35 loaded of 35 the method
            // returns without a call and sets ItemTreshold to -1.
            if (Interviews.Any() && Interviews.Count == RecordCount && !IsReloadRequired)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            // A first, partial or filtered load that was not triggered by load-more sets
            // ItemTreshold to 1, so the threshold command can request the following page.
            if (Interviews.Count <= 0 || Interviews.Count < RecordCount || IsFromFilter)
            {
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }
            }

            // Ten rows per page. The offset is the current list size, or 0 after a filter is
            // applied; for example, with 20 of 35 loaded the call asks for rows 20 to 29.
            var request = new FilterInterviewForSearchRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser,
                PageSize = 10,
                Offset = IsFromFilter ? 0 : Interviews.Count
            };

            // After the first successful load, or after a push, every filter value is sent; ids
            // that are empty are sent as 0 and a missing candidate name as an empty string.
            if (!IsFirstLoad)
            {
                request.DivisionID = !string.IsNullOrEmpty(FilterInterviewsListVM.DivisionID)
                    ? FilterInterviewsListVM.DivisionID.ConvertToInteger()
                    : 0;
                request.AgreementID = !string.IsNullOrEmpty(FilterInterviewsListVM.AgreementID)
                    ? FilterInterviewsListVM.AgreementID.ConvertToInteger()
                    : 0;
                request.RequisitionID = !string.IsNullOrEmpty(FilterInterviewsListVM.RequisitionID)
                    ? FilterInterviewsListVM.RequisitionID.ConvertToInteger()
                    : 0;
                request.CandidateLast = !string.IsNullOrEmpty(FilterInterviewsListVM.CandidateLastName)
                    ? FilterInterviewsListVM.CandidateLastName
                    : string.Empty;

                // Each text filter is sent only when it has a value, is not the localized select
                // placeholder, and has a matching selected object.
                if (!string.IsNullOrEmpty(FilterInterviewsListVM.Division) &&
                    FilterInterviewsListVM.Division != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedDivision != null)
                {
                    request.Division = FilterInterviewsListVM.Division;
                }
                if (!string.IsNullOrEmpty(FilterInterviewsListVM.Agreement) &&
                    FilterInterviewsListVM.Agreement != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedAgreement != null)
                {
                    request.Agreement = FilterInterviewsListVM.Agreement;
                }
                if (!string.IsNullOrEmpty(FilterInterviewsListVM.InterviewerLast) &&
                    FilterInterviewsListVM.InterviewerLast != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedInterviewerLast != null)
                {
                    request.InterviewerLast = FilterInterviewsListVM.InterviewerLast;
                }
                if (!string.IsNullOrEmpty(FilterInterviewsListVM.LatestInterviewStatusValue) &&
                    FilterInterviewsListVM.LatestInterviewStatus != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedLatestInterviewStatus != null)
                {
                    request.LatestInterviewStatus = FilterInterviewsListVM.LatestInterviewStatusValue;
                }
                // The primary manager filter is applied only when the logged-on user is a client.
                if (App.UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Client &&
                    !string.IsNullOrEmpty(FilterInterviewsListVM.PrimaryManagerLast) &&
                    FilterInterviewsListVM.PrimaryManagerLast != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedPrimaryManager != null)
                {
                    request.PrimaryManagerLast = FilterInterviewsListVM.PrimaryManagerLast;
                }

                if (!string.IsNullOrEmpty(FilterInterviewsListVM.Requisition) &&
                    FilterInterviewsListVM.Requisition != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedRequisition != null)
                {
                    request.Requisition = FilterInterviewsListVM.Requisition;
                }
                if (!string.IsNullOrEmpty(FilterInterviewsListVM.SubmissionStatus) &&
                    FilterInterviewsListVM.SubmissionStatus != CultureUtility.GetResxNameByValue("SelectWithDots") &&
                    FilterInterviewsListVM.SelectedSubmissionStatus != null)
                {
                    // The check reads SubmissionStatus, but the request receives
                    // SubmissionStatusValue.
                    request.SubmissionStatus = FilterInterviewsListVM.SubmissionStatusValue;
                }

                // The dates are sent only when entered, and each is converted with
                // GetDateValueInEnglish before sending.
                if (FilterInterviewsListVM.MinLatestInterviewDate != null &&
                    !string.IsNullOrEmpty(FilterInterviewsListVM.MinLatestInterviewDate))
                    request.MinLatestInterview = CultureUtility.GetDateValueInEnglish(FilterInterviewsListVM.MinLatestInterviewDate);

                if (FilterInterviewsListVM.MaxLatestInterviewDate != null &&
                    !string.IsNullOrEmpty(FilterInterviewsListVM.MaxLatestInterviewDate))
                    request.MaxLatestInterview = CultureUtility.GetDateValueInEnglish(FilterInterviewsListVM.MaxLatestInterviewDate);

                // The select placeholder as the sort column is sent as an empty string; any other
                // value, together with the ascending flag, is sent unchanged.
                request.SortColumnName = FilterInterviewsListVM.SortBy == CultureUtility.GetResxNameByValue("SelectWithDots")
                    ? string.Empty
                    : FilterInterviewsListVM.SortBy;
                request.IsSortInAscendingOrder = FilterInterviewsListVM.IsSortInAscendingOrder;
            }
            else if (IsFromMessageCenter && MessageInfo != null)
            {
                // A first load opened from the message center sends only the requisition id and
                // the candidate last name taken from the message-based filter.
                request.RequisitionID = !string.IsNullOrEmpty(FilterInterviewsListVM.RequisitionID)
                    ? FilterInterviewsListVM.RequisitionID.ConvertToInteger()
                    : 0;
                request.CandidateLast = !string.IsNullOrEmpty(FilterInterviewsListVM.CandidateLastName)
                    ? FilterInterviewsListVM.CandidateLastName
                    : string.Empty;
            }
            else
            {
                // A plain first load asks for interviews from now to three months ahead and fixes
                // the submission status list sent with the request.
                request.MinLatestInterview = CultureUtility.GetDateValueInEnglish(DateTime.Now);
                request.MaxLatestInterview = CultureUtility.GetDateValueInEnglish(DateTime.Now.AddMonths(3));
                request.SubmissionStatus = "14,15,16";
            }

            ServiceCaller.CallHostService(request, "FilterInterviewForSearchRequest",
                (InterviewListResponse response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // IsFirstLoad is cleared only on success, so later loads send the
                            // filter values; a failed first load retries with the default query.
                            IsFirstLoad = false;
                            // RecordCount is the server's total, which the early-return check
                            // compares with the list size.
                            RecordCount = response.RecordCount;

                            foreach (var interview in response.Interviews)
                            {
                                // The primary manager column is shown only to users whose type is
                                // manager.
                                interview.IsPrimaryManagerVisible = App.UserSession.LoggedonUser.UserType == (int)Common.Enums.UserType.Manager ? true : false;
                                var isCandidateAccessEdit = PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictcandidateaccess", interview.RequisitionTypeID.GetValueOrDefault(), 8);
                                var isInterviewAccessEdit = PermissionCheck.HasPermission("evvalor.com/vms/staffaugrequisitions/restrictinterviewsaccess", interview.RequisitionTypeID.GetValueOrDefault(), 8);

                                // The detail button is hidden only when both permission checks
                                // fail; either permission alone keeps it visible.
                                if (!isCandidateAccessEdit && !isInterviewAccessEdit)
                                {
                                    interview.IsDetailButtonVisible = false;
                                }

                                // Rows whose RowID is already in the list are skipped, so
                                // overlapping or repeated pages add no duplicates.
                                if (Interviews.Any(p => p.RowID == interview.RowID) == false)
                                    Interviews.Add(interview);
                            }

                            if (IsFromFilter)
                                IsFromFilter = false;
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
                        }

                        // Runs on failure too, and then uses the RecordCount from the last
                        // successful load.
                        IsVisibleNoRecords = RecordCount == 0;
                    }
                    catch (Exception exe)
                    {
                        LoggerService.LogException(exe, true);
                    }
                    finally
                    {
                        // Clearing the flag and invoking the optional callback in finally means
                        // both happen after success, failure or an exception in the handler.
                        IsBusy = false;
                        callback?.Invoke();
                    }
                });
        }

        /// <summary>
        /// Unlike LoadInterviews, this method has no busy check of its own; the tap command's
        /// can-execute is the only guard.
        /// </summary>
        public void RequestInterview(int action = -1, bool isFromPush = false)
        {
            // Set before the call and cleared in the handler's finally block.
            IsBusy = true;

            // ReqID and ReqSubID come from the selected interview, otherwise from the last details
            // response, otherwise 0.
            var request = new InterviewDetailsRequest
            {
                InterviewDetailsRequestData = new InterviewDetailsRequestData
                {
                    Action = action,
                    ContactID = App.UserSession.LoggedonUser.UserID,
                    ReqID = SelectedInterview != null ? SelectedInterview.ReqID : InterviewDetailsResponse != null ? InterviewDetailsResponse.ReqID : 0,
                    ReqSubID = SelectedInterview != null ? SelectedInterview.ReqSubID : InterviewDetailsResponse != null ? InterviewDetailsResponse.ReqSubID : 0
                },
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "GetInterviewDetailsRequest",
                (InterviewDetailsResponse response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The fresh response replaces the stored details, and the list row's
                            // requisition status, formatted date and interview status are copied
                            // onto it; these are empty strings when no interview is selected.
                            InterviewDetailsResponse = response;
                            InterviewDetailsResponse.ReqStatus = SelectedInterview != null ? SelectedInterview.ReqStatusName : string.Empty;
                            InterviewDetailsResponse.InterviewFormattedDateTime = SelectedInterview != null ? SelectedInterview.InterviewFormattedDateTime : string.Empty;
                            InterviewDetailsResponse.InterviewStatus = SelectedInterview != null ? SelectedInterview.InterviewStatus : string.Empty;
                            // A ReqSubID below 1 from the server is replaced with the selected
                            // interview's, so the next page gets a usable id.
                            if (SelectedInterview != null && InterviewDetailsResponse.ReqSubID < 1)
                            {
                                InterviewDetailsResponse.ReqSubID = SelectedInterview.ReqSubID;
                            }
                            // Navigation happens only after a successful response, using the same
                            // action and push flag as the request.
                            NextInterviewScreen(action, isFromPush);
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception exe)
                    {
                        LoggerService.LogException(exe, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Validates the request date format and date range.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        private bool ValidateFilterRequest(out string errorMessage)
        {
            // Only a pair of dates is checked; with one or neither date entered the filter is
            // valid and the message stays empty.
            errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(FilterInterviewsListVM.MinLatestInterviewDate) && !string.IsNullOrEmpty(FilterInterviewsListVM.MaxLatestInterviewDate))
            {
                // When ValidateMaxMin rejects the pair, its out message is returned for the apply
                // command to show.
                if (!EntryTextValidation.ValidateMaxMin(FilterInterviewsListVM.MinLatestInterviewDate, FilterInterviewsListVM.MaxLatestInterviewDate, true,
                    out errorMessage))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses the next page from the stored details response, so RequestInterview must have
        /// succeeded before this is called.
        /// </summary>
        private void NextInterviewScreen(int action = 0, bool isFromPush = false)
        {
            // From a push, clients get the interview request page and vendors get the add/edit
            // page inside the supplier request container; other user types are not navigated
            // anywhere.
            if (isFromPush)
            {
                InterviewDetailsResponse.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");

                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Client)
                {
                    AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(InterviewDetailsResponse, false, isFromPush, false, 0), false);
                }
                else if(App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor)
                {
                    AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(InterviewDetailsResponse, action, false, false),
                     new SupplierInterviewRequestPageViewModel(), true);
                }
            }
            else
            {
                // Edit mode opens the edit page only for non-vendor flows; with IsFromSubmission
                // set, the action decides the page instead.
                if (InterviewDetailsResponse.IsEditMode && !IsFromSubmission)
                {
                    InterviewDetailsResponse.PageTitle = CultureUtility.GetResxNameByValue("Edit_Interview");
                    AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(InterviewDetailsResponse, action, IsFromSubmission, true),
                        false);
                }
                else if (IsFromSubmission && action != 4)
                {
                    InterviewDetailsResponse.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");
                    AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(InterviewDetailsResponse, IsFromSubmission, false, true,
                        SelectedInterview.RequisitionTypeID.GetValueOrDefault()), true);
                }
                else if (IsFromSubmission && action == 4)
                {
                    // The flag is cleared before navigating, and the literal true is passed to the
                    // add/edit view model in its place.
                    IsFromSubmission = false;
                    InterviewDetailsResponse.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");
                    AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(InterviewDetailsResponse, action, true, true),
                     new SupplierInterviewRequestPageViewModel(), true);
                }
                else
                {
                    // The fallback for non-edit, non-vendor flows opens the request page, passing
                    // 0 when the selected interview has no requisition type.
                    AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(InterviewDetailsResponse, false, false, true,
                        SelectedInterview.RequisitionTypeID.GetValueOrDefault()), true);
                }
            }
        }
        #endregion Private Methods
    }
}
