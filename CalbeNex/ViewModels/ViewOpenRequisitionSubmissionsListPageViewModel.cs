/*
 * View model for a page that lists the candidate submissions to one open requisition, loads them
 * from a host service in pages of 10, and lets the user open a resume, open candidate details or
 * withdraw a submission. The constructor starts the first load, and ItemTresholdReachedCommand
 * fetches further pages until SubmissionList holds RecordCount rows. Withdrawal runs in steps:
 * WithdrawCommand records the chosen row and puts a reason popup on the requisition detail page's
 * view model, ReasonTappedCommand and SelectedItemCommand let the user pick a reason on a
 * selection page, and SubmitDeclineCommand reads the note and calls WithdrawCandidate. The
 * withdraw reasons arrive with each page of submissions, and IsBusy is shared by loading,
 * withdrawing and the commands that check it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
	public class ViewOpenRequisitionSubmissionsListPageViewModel : BaseListViewModel
	{
		/// <summary>
		/// Set once per row as each page is added, so it ends up reflecting the last row loaded: 85
		/// on a tablet when that row's withdraw link is visible, otherwise 40.
		/// </summary>
		double _buttonHeight;
        public double ButtonHeight
        {
            get
            {
                return _buttonHeight;
            }
            set
            {
                SetProperty(ref _buttonHeight, value);
            }
        }
        public string ReqName { get; set; }

        public int ReqID { get; set; }

		/// <summary>
		/// Used only as a field of the withdrawal request.
		/// </summary>
		public int ReqDistID { get; set; }

		/// <summary>
		/// Set by WithdrawCommand to the chosen row's ReqSubID and sent as the submission to
		/// withdraw.
		/// </summary>
		public int ReqSubID { get; set; }

		public OpenRequisition ObjRequisition { get; set; }

        /// <summary>
        /// Holds the ReqCandID of the row chosen in WithdrawCommand. Together with ReqSubID it picks the row
        /// whose withdraw link is hidden after a successful withdrawal.
        /// </summary>
        public int WithdrawCanSubID { get; set; }
        ObservableCollection<RequisitionSubmission> _submissionList;
        public ObservableCollection<RequisitionSubmission> SubmissionList
        {
            get
            {
                // Created on first read, so LoadSubmissionList can call Any and Count before any
                // data has arrived.
                return _submissionList ?? (_submissionList = new ObservableCollection<RequisitionSubmission>());
            }
            set
            {
                SetProperty(ref _submissionList, value);
            }
        }
        /// <summary>
        /// A public field, so replacing it raises no change notification. It stays null until
        /// WithdrawCommand runs, and then always holds a single DeclineReason shared with the
        /// popup: SelectedItemCommand writes the chosen reason into it and SubmitDeclineCommand
        /// reads its note.
        /// </summary>
        public ObservableCollection<DeclineReason> DeclineReasons;
       
        RequisitionSubmission _selectedSubmission;

		public RequisitionSubmission SelectedSubmission
		{
			get
			{
				// Never returns null; an empty RequisitionSubmission stands in until a row is
				// selected.
				return _selectedSubmission ?? (_selectedSubmission = new RequisitionSubmission());
			}
			set
			{
				SetProperty(ref _selectedSubmission, value);
			}
		}

		string _cancelNote;

		public string CancelNote
		{
			get
			{
				return _cancelNote;
			}
			set
			{
				SetProperty(ref _cancelNote, value);
			}
		}

        /// <summary>
        /// Rebuilt from the reason drop-down data of every successful page load.
        /// </summary>
        List<DropDownItem> _cancelReasonCollection;

        public List<DropDownItem> CancelReasonCollection
        {
            get
            {
                return _cancelReasonCollection ?? (_cancelReasonCollection = new List<DropDownItem>());
            }
            set
            {
                SetProperty(ref _cancelReasonCollection, value);
            }
        }

        DropDownItem _selectedCancelReason;
        public DropDownItem SelectedCancelReason
        {
            get
            {
                // Never returns null; WithdrawCandidate converts its Value to the status change ID
                // sent to the service.
                return _selectedCancelReason ?? (_selectedCancelReason = new DropDownItem());
            }
            set
            {
                SetProperty(ref _selectedCancelReason, value);
            }
        }
        bool _isAllCanidateVisibleNoRecords;
        /// <summary>
        /// Set after each successful load from whether that response's page contained any rows.
        /// </summary>
        public bool IsAllCanidateVisibleNoRecords
        {
            get
            {
                return _isAllCanidateVisibleNoRecords;
            }
            set
            {
                SetProperty(ref _isAllCanidateVisibleNoRecords, value);
            }
        }
        /// <summary>
        /// The first load starts before ItemTresholdReachedCommand is created; any exception is
        /// logged and the view model is still returned.
        /// </summary>
        public ViewOpenRequisitionSubmissionsListPageViewModel(int reqId, int reqDistId,string reqName, OpenRequisition RequisitionObj)
		{
			try
			{
				ReqName = reqName;

				ReqID = reqId;

				ReqDistID = reqDistId;

				ObjRequisition = RequisitionObj;

				LoadSubmissionList();
                // Disabled while IsBusy is true, and LoadSubmissionList itself also returns early
                // when busy.
                ItemTresholdReachedCommand = new Command((obj) => {
                    LoadSubmissionList(_isFromLoadMore: true);
                }, (_) => !IsBusy);
          
            }
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}
		}

        Command<int> _viewResumeCommand;
        public Command<int> ViewResumeCommand
        {
            get
            {
                // The argument is the submission's ReqSubID. The candidate ID is looked up from
                // the loaded list, and is 0 if no row matches.
                return _viewResumeCommand ?? (_viewResumeCommand = new Command<int>((reqsubID) =>

                {
                    try
                    {
                        AppNavigationService.NavigateTo(new CandidateViewResumeContentPageViewModel(SubmissionList.FirstOrDefault(x => x.ReqSubID == reqsubID)?.ReqCandID ?? 0, reqsubID, isFromExternalScreen: true));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _viewResumeCommand = value;
            }
        }
        public ICommand ItemTresholdReachedCommand { get; set; }

        ICommand _reasonTappedCommand;
        public ICommand ReasonTappedCommand
        {
            get
            {
                return _reasonTappedCommand ?? (_reasonTappedCommand = new Command((obj) => {
                    try
                    {
                        if (CancelReasonCollection == null)
                        {
                            CancelReasonCollection = new List<DropDownItem>();
                            if (CancelReasonCollection.Any())
                            {
                                SelectedCancelReason = CancelReasonCollection.FirstOrDefault();
                                IsVisibleNoRecords = false;
                            }
                            else {
                                IsVisibleNoRecords = true;
                            }
                        }
                        // Copies the reasons into the shared selection list, sets its title and
                        // passes this view model along with a SelectionPage; SelectedItemCommand
                        // handles the user's pick.
                        SelectionList = CancelReasonCollection.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue("Choose_Reason");
                        AppNavigationService.NavigateTo<ViewOpenRequisitionSubmissionsListPageViewModel>(new SelectionPage(), this);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }

                }, (_) => !IsBusy));
            }
            set
            {
                _reasonTappedCommand = value;
            }
        }
        ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) => {
                    try
                    {
                        // If SelectedItem is not a DropDownItem, nothing changes but the page
                        // still goes back.
                        var selectedObj = SelectedItem as DropDownItem;
                        if (selectedObj != null)
                        {
                            // The reason's Value is converted to an int, for example a Value of
                            // "3" gives ReasonID 3, and the chosen name and ID go into the single
                            // DeclineReason the popup is bound to.
                            DeclineReasons.FirstOrDefault().ReasonID = Convert.ToInt32(selectedObj.Value);
                            DeclineReasons.FirstOrDefault().ReasonText = selectedObj.Name;
                            SelectedCancelReason = selectedObj;
                        }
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

        ICommand _submitDeclineCommand;
        public ICommand SubmitDeclineCommand
        {
            get
            {
                return _submitDeclineCommand ?? (_submitDeclineCommand = new Command(() =>
                {
                    // The note comes from the DeclineReason the popup edits; an empty note makes
                    // WithdrawCandidate show an error instead of calling the service.
                    CancelNote = (DeclineReasons!=null) ? DeclineReasons[0].Note : string.Empty;
                   WithdrawCandidate();
                }));
            }
            set
            {
                _submitDeclineCommand = value;
            }
        }
        Command<int> _withdrawCommand;
        public Command<int> WithdrawCommand
        {
            get
            {
                // The int is the row's ReqSubID, as the same candidate can appear in more than one
                // submission. The row's ReqCandID is then looked up from the loaded list.
                return _withdrawCommand ?? (_withdrawCommand = new Command<int>((reqcandsubID) =>

                {
                    ReqSubID = reqcandsubID;
                    // Remembered so that, after a successful withdrawal, the row matching both
                    // this ID and ReqSubID can have its withdraw link hidden.
                    WithdrawCanSubID = SubmissionList.FirstOrDefault(x => x.ReqSubID == reqcandsubID).ReqCandID;
                    // The popup is hosted by the requisition detail page; when that page cannot be
                    // found or its binding context is of another type, only this view model's
                    // flags change and no popup is shown.
                    var MyPge = AppNavigationService.GetCurrentPage("viewopenrequisitiondetailpage");
                    // Resets the reason to the first entry so a choice from an earlier withdrawal
                    // does not carry over.
                    if (CancelReasonCollection.Any())
                    {
                        SelectedCancelReason = CancelReasonCollection.FirstOrDefault();
                    }
                    IsApprovePopupVisible = true;
                    // A fresh DeclineReason each time clears the reason and note typed for any
                    // earlier row.
                    DeclineReasons = new ObservableCollection<DeclineReason>()
                                            {
                                              new DeclineReason()
                                            };
                    if (MyPge != null)
                    {
                        var BindingRef = MyPge.BindingContext as ViewOpenRequisitionDetailPageViewModel;
                        if (BindingRef != null)
                        {
                            // The popup uses this view model's reason and submit commands, while
                            // closing is handled by the detail page's own command.
                            var poup = new TELNOTRAInterviewReasonPopup(new ReasonPopupUI()
                            {
                                PopupTitle = CultureUtility.GetResxNameByValue("Btn_Decline"),
                                CancelButtonText = CultureUtility.GetResxNameByValue("Cancel"),
                                CommentLabel = CultureUtility.GetResxNameByValue("Comments"),
                                IsVisibalReason = true,
                                TelnotraDropDownCaption = CultureUtility.GetResxNameByValue("Choose_Reason"),
                                SubmitButtonText = CultureUtility.GetResxNameByValue("Submit")
                            })
                            {
                                ReasonsUpdateList = DeclineReasons,
                                ReasonTappedCommand = ReasonTappedCommand,
                                SubmitProccessCommand = SubmitDeclineCommand,
                                CloseActionPopupCommand = BindingRef.CloseActionPopupCommand
                            };
                            BindingRef.IsApprovePopupVisible = true;
                            BindingRef.ApprovePopOverConentview = null;
                            BindingRef.ApprovePopOverConentview = poup;
                        }
                    }
                            }));
            }
            set
            {
                _withdrawCommand = value;
            }
        }

		/// <summary>
		/// Fetches the next page of submissions with Offset set to the rows already loaded. For
		/// example, with 23 records on the server, calls fetch offsets 0, 10 and 20; once the list
		/// holds 23 rows, the next call sets ItemTreshold to -1 and returns without a request.
		/// </summary>
		void LoadSubmissionList(bool _isFromLoadMore = false)
        {
            try
			{
				// Prevents overlapping requests that would read the same offset and add the same
				// rows twice.
				if (IsBusy) return;
                // Stays true until the service callback clears it in its finally block.
                IsBusy = true;
                if (SubmissionList.Any() && SubmissionList.Count >= RecordCount)
                {
                    IsBusy = false;
                    ItemTreshold = -1;
                    return;
                }
                if (SubmissionList.Count <=0 || SubmissionList.Count < RecordCount)
                {
                    // A first, non-paging load sets the threshold back to 1 so scrolling can
                    // trigger later pages.
                    if (!_isFromLoadMore) { ItemTreshold = 1; }
                    RequisitionSubmissionsForSupplierRequest objRequisitionSubmissionsForSupplierRequest = new RequisitionSubmissionsForSupplierRequest
                    {
                        ReqID = ReqID,

                        VendorID = UserSession.VendorContatcs.VendorID,

                        ClientID = UserSession.VendorContatcs.ClientID,

                        PreferredLanguageID = UserSession.CurrentUserInfo.PreferredLanguageID,

                        PageSize = 10,
                        Offset = SubmissionList.Count,
                        LoggedonUser = UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<RequisitionSubmissionsForSupplierRequest, RequisitionSubmissionsForSupplierResponse>(objRequisitionSubmissionsForSupplierRequest, "GetRequisitionSubmissionsForSupplierRequest", (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // Rows are appended, so earlier pages stay in the list.
                                foreach (var item in response.RequisitionSubmissions)
                                {
                                    ButtonHeight = Device.Idiom == TargetIdiom.Tablet ? item.IsWithDrawLinkVisible ? 85 : 40 : 40;
                                    SubmissionList.Add(item);

                                }
                                // The reason list is replaced with each response's copy, and the
                                // selected reason is reset to its first entry.
                                CancelReasonCollection.Clear();
                                foreach (var item in response.SubWithdrawReasonDropDown)
                                {
                                    CancelReasonCollection.Add(new DropDownItem
                                    {
                                        Name = item.Name,

                                        Value = item.Value
                                    });

                                }
                                SelectedCancelReason = CancelReasonCollection.FirstOrDefault();
                                // The server's total count, which decides when LoadSubmissionList
                                // stops requesting pages.
                                RecordCount = response.RecordCount;
                                IsAllCanidateVisibleNoRecords = !(response.RequisitionSubmissions.Any());
                            }

                            else
                            {
                                // On a failed result the service's message is shown and nothing is
                                // added; IsBusy is still cleared in finally.
                                DialogService.ShowMessage(response, "");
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
             
			
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}
		}

		/// <summary>
		/// Sends the withdrawal for the row recorded by WithdrawCommand, using the selected
		/// reason's Value as the status change ID and CancelNote as the comment. The call is made
		/// only when the note is non-empty; otherwise an error is shown. In both cases the popup on
		/// the detail page is hidden afterwards.
		/// </summary>
		void WithdrawCandidate()
		{
			try
            {
                if (!string.IsNullOrEmpty(CancelNote))
                {
                    IsBusy = true;

                    WithdrawCandidateFromRequisitionRequest objRequest = new WithdrawCandidateFromRequisitionRequest
                    {
                        StatusChangeID = Convert.ToInt32(SelectedCancelReason.Value),

                        StatusReasonComment = CancelNote,

                        ReqSubID = ReqSubID,

                        ReqID = ReqID,

                        ReqDistID = ReqDistID,

                        ClientID = UserSession.VendorContatcs.ClientID,

                        ContactID = UserSession.CurrentUserInfo.ContactID,
                        LoggedonUser = UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<WithdrawCandidateFromRequisitionRequest, ResponseBase>(objRequest, "WithdrawCandidateFromRequisitionRequest", async (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The row update happens only when the user presses OK on the
                                // success dialog.
                                await DialogService.ShowSingleButtonConfirmationMessage(CultureUtility.GetResxNameByValue("Success_Candidate_Withdrawn"), string.Empty, CultureUtility.GetResxNameByValue("Btn_OK"), () =>
                                {
                                    // Both IDs must match, since the same candidate can appear in
                                    // more than one submission.
                                    var ObjSubmission = SubmissionList.Where(p => p.ReqCandID == WithdrawCanSubID && p.ReqSubID == ReqSubID).FirstOrDefault();
                                    if (ObjSubmission != null)
                                    {
                                        ObjSubmission.IsWithDrawLinkVisible = false;
                                    }
                                });

                            }
                            else
                            {
                                DialogService.ShowMessage(response, "");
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

                    DialogService.ShowError(CultureUtility.GetResxNameByValue("Please_enter_necessary_comment"), "");

                }
               // Runs on every path, including the empty-note case, so the popup closes even when
               // the error message is shown.
               var MyPge = AppNavigationService.GetCurrentPage("viewopenrequisitiondetailpage");
                if (MyPge != null)
                {
                    var BindingRef = MyPge.BindingContext as ViewOpenRequisitionDetailPageViewModel;
                    if (BindingRef != null)
                    {
                        BindingRef.IsApprovePopupVisible = false;
                        // Replacing the popup's content with an empty view removes the reason form
                        // from the page.
                        BindingRef.ApprovePopOverConentview.Content = new ContentView();
                    }
                }
			}
			catch (Exception ex)
			{
				LoggerService.LogException(ex);
			}
		}

        Command<RequisitionSubmission> _selectedSubmissionCommand;

        public Command<RequisitionSubmission> SelectedSubmissionCommand
        {
            get
            {
                // Builds the candidate detail view model from the tapped row's candidate ID and
                // this requisition, marks it as opened from a submission with the row's interview
                // flag, and starts its extra data load before navigating.
                return _selectedSubmissionCommand ?? (_selectedSubmissionCommand = new Command<RequisitionSubmission>(item=> {
                    try
                    {
                        SelectedSubmission = item;
                        var viewMatchingCandidateDetailPageViewModel = new ViewMatchingCandidateDetailPageViewModel(SelectedSubmission.ReqCandID, ReqID, ReqName, ObjRequisition);
                        viewMatchingCandidateDetailPageViewModel.IsFromSubmission = true;
                        viewMatchingCandidateDetailPageViewModel.IsInterview = SelectedSubmission.Interview;
                        viewMatchingCandidateDetailPageViewModel.LoadMoreInfoData();
                        AppNavigationService.NavigateTo(viewMatchingCandidateDetailPageViewModel);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }));
            }
            set
            {
                _selectedSubmissionCommand = value;
            }
        }
    }
}
