using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Detail of one submittal opened from the manage submittals list: the candidate, the resume,
    /// score and submission history tabs, and the submittal's Actions under More. The interview
    /// pages reach it through the "candidatedetailpage" StyleId to re-request the candidate's
    /// interview.
    /// </summary>
    public class CandidateDetailPageViewModel : BaseDetailWithTabViewModel
    {
        #region Public Variables

        public ManageSubmittalsInterviewData submittalsInterviewData;

        /// <summary>
        /// Never null, so callers can set IsEditMode before the first interview request.
        /// </summary>
        public InterviewDetailsResponse interviewDetails = new InterviewDetailsResponse();

        /// <summary>
        /// Submission whose interview is requested; the interview pages may set it before calling
        /// RequestInterview.
        /// </summary>
        public int ReqSubID { get; set; }

        private RequisitionSubmittal submittal;
        private ScrollView candidateDetailScrollview = new ScrollView();
        private static readonly ReqSubmissionAction[] performedActions = { ReqSubmissionAction.RequestInterview, ReqSubmissionAction.Decline, ReqSubmissionAction.ExtendOffer,
            ReqSubmissionAction.ViewResumeText, ReqSubmissionAction.ViewScoreSelected, ReqSubmissionAction.Competencies, ReqSubmissionAction.Certifications };

        #endregion

        #region Public Properties

        private bool _isMoreButtonVisible;
        public bool IsMoreButtonVisible
        {
            get => _isMoreButtonVisible;
            set => SetProperty(ref _isMoreButtonVisible, value);
        }

        private ContentView _approvePopOverConentview = new ContentView();
        public ContentView ApprovePopOverConentview
        {
            get => _approvePopOverConentview;
            set => SetProperty(ref _approvePopOverConentview, value);
        }

        private ICommand _bottomMoreTabsOpenCommand;
        public ICommand BottomMoreTabsOpenCommand
        {
            get
            {
                return _bottomMoreTabsOpenCommand ?? (_bottomMoreTabsOpenCommand = new Command((obj) =>
                {
                    IsBottomMoreInfoPopupVisible = true;
                }, (obj) => { return !IsBusy; }));
            }
        }

        private ObservableCollection<BottomMoreInfoOption> _bottomMoreInfoOptions;
        public ObservableCollection<BottomMoreInfoOption> BottomMoreInfoOptions
        {
            get => _bottomMoreInfoOptions ?? (_bottomMoreInfoOptions = new ObservableCollection<BottomMoreInfoOption>());
            set => SetProperty(ref _bottomMoreInfoOptions, value);
        }

        private ICommand _bottomMoreTabsCloseCommand;
        public ICommand BottomMoreTabsCloseCommand
        {
            get => _bottomMoreTabsCloseCommand ?? (_bottomMoreTabsCloseCommand = new Command((obj) => IsBottomMoreInfoPopupVisible = false, (obj) => !IsBusy));
        }

        private ICommand _bottomMoreInfoPageTappedCommand;
        public ICommand BottomMoreInfoPageTappedCommand
        {
            get => _bottomMoreInfoPageTappedCommand ?? (_bottomMoreInfoPageTappedCommand = new Command<BottomMoreInfoOption>((selectedOption) =>
            {
                try
                {
                    IsBottomMoreInfoPopupVisible = false;
                    PerformAction((ReqSubmissionAction)selectedOption.ID);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (obj) => !IsBusy));
        }

        private ICommand _reasonTappedCommand;
        public ICommand ReasonTappedCommand
        {
            get => _reasonTappedCommand ?? (_reasonTappedCommand = new Command((obj) =>
            {
                try
                {
                    SelectionList = CancelReasons.ToObservableCollection();
                    TitleName = CultureUtility.GetResxNameByValue("Choose_Reason", false);
                    // The selection page binds to this view model; the pick comes back through
                    // SelectedItemCommand.
                    AppNavigationService.NavigateTo<CandidateDetailPageViewModel>(new SelectionPage(), this, false);
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (obj) => !IsBusy));
        }

        private ICommand _selectedItemCommand;
        public ICommand SelectedItemCommand
        {
            get => _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
            {
                try
                {
                    if (SelectedItem is DropDownItem item)
                    {
                        DeclineReasons.First().ReasonID = Convert.ToInt32(item.Value);
                        DeclineReasons.First().ReasonText = item.Name;
                    }
                    AppNavigationService.GoBack();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }, (obj) => !IsBusy));
        }

        private ICommand _closeActionPopupCommand;
        public ICommand CloseActionPopupCommand
        {
            get => _closeActionPopupCommand ?? (_closeActionPopupCommand = new Command((obj) =>
            {
                IsApprovePopupVisible = false;
                ApprovePopOverConentview.Content = new ContentView();
            }, (obj) => !IsBusy));
        }

        private ICommand _declineCandidateCommand;
        public ICommand DeclineCandidateCommand
        {
            get => _declineCandidateCommand ?? (_declineCandidateCommand = new Command((obj) => DeclineCandidate(), (obj) => !IsBusy));
        }

        #endregion

        #region Constructor

        public CandidateDetailPageViewModel(ManageSubmittalsInterviewData manageSubmittalsInterviewData, RequisitionSubmittal requisitionSubmittal) : base()
        {
            submittalsInterviewData = manageSubmittalsInterviewData ?? new ManageSubmittalsInterviewData();
            ReqSubID = requisitionSubmittal?.ReqSubID ?? 0;
            Title = requisitionSubmittal?.Name;
            // The compare page derives from this one and passes no submittal: it loads its own.
            if (requisitionSubmittal != null)
            {
                try
                {
                    submittal = requisitionSubmittal;
                    DetailPageHeader = CultureUtility.GetResxNameByValue("Candidate");
                    IsFooterButtonsVisible = true;
                    LoadCandidateDetails();
                    LoadMoreInfoData();
                    // Each of the submittal's actions is offered under More; an action type this
                    // page has no step for (PerformAction) is left out.
                    foreach (var action in submittal.Actions ?? new List<ActionTypes>())
                    {
                        if (Enum.TryParse(action.ActionType, out ReqSubmissionAction actionType) && performedActions.Contains(actionType))
                        {
                            BottomMoreInfoOptions.Add(new BottomMoreInfoOption { Caption = action.Name, ID = (int)actionType });
                        }
                    }
                    IsMoreButtonVisible = BottomMoreInfoOptions.Any();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
            }
        }

        #endregion

        #region Candidate

        /// <summary>
        /// Fetches the submittal's candidate and shows it as the primary tab.
        /// </summary>
        private void LoadCandidateDetails()
        {
            IsBusy = true;
            var request = new GetCandidateDetailsRequest
            {
                ReqID = submittalsInterviewData.ReqID,
                ReqCandID = submittal.ReqCandID,
                ClientID = submittal.ClientID,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "GetCandidateDetailsRequest", (GetCandidateDetailsResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        var detailStack = new StackLayout { Spacing = 0 };
                        foreach (var field in new[] { response.FirstName, response.MiddleName, response.LastName, response.CandidateSummary, response.PreferredJobOrSkill,
                            response.Status, response.DateAvailable, response.EmailAddress, response.Phone, response.City, response.State, response.Country, response.BillRate, response.PayRate })
                        {
                            detailStack.Children.Add(new WELNEVIKLabel { WELNEVIKData = field, PageType = "Detail" });
                        }
                        candidateDetailScrollview.Style = (Style)Application.Current.Resources["modalPanelPage_scrollView"];
                        candidateDetailScrollview.Content = detailStack;
                        DetailContentView.Content = candidateDetailScrollview;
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
            });
        }

        /// <summary>
        /// The tabs of the More Info popup; Resume is the secondary tab until another is picked.
        /// </summary>
        private void LoadMoreInfoData()
        {
            MoreInfoOptions = new ObservableCollection<MoreInfoTab>
            {
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Resume"), TabID = (int)DetailNeedMoreInfoType.ViewResume },
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Candidate_Score"), TabID = (int)DetailNeedMoreInfoType.ViewScore },
                new MoreInfoTab { IsSelectedTab = false, TabCaption = CultureUtility.GetResxNameByValue("Submission_History"), TabID = (int)DetailNeedMoreInfoType.SubmissionHistory }
            };
            secondaryTab = MoreInfoOptions.First();
            SecondaryCaption = secondaryTab.TabCaption;
        }

        /// <summary>
        /// 0 shows the candidate; the resume opens its own page, as on the matching candidate's
        /// detail, while the score and the submission history replace the content.
        /// </summary>
        public override void LoadNMIOptionsData(int nmiOption)
        {
            try
            {
                switch (nmiOption)
                {
                    case 0:
                        DetailContentView.Content = candidateDetailScrollview;
                        break;
                    case (int)DetailNeedMoreInfoType.ViewResume:
                        AppNavigationService.NavigateTo(new CandidateViewResumeContentPageViewModel(submittal.ReqCandID, ReqSubID, false));
                        break;
                    case (int)DetailNeedMoreInfoType.ViewScore:
                        DetailContentView.Content = AppNavigationService.GetContentView(new CandidateViewScorePageViewModel(submittalsInterviewData.ReqID, submittal.ReqCandID, false));
                        break;
                    case (int)DetailNeedMoreInfoType.SubmissionHistory:
                        DetailContentView.Content = AppNavigationService.GetContentView(new SubmissionHistoryPageViewModel(new InterviewDetailsResponse { ReqSubID = ReqSubID }));
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Takes one of the submittal's actions from the More popup.
        /// </summary>
        private void PerformAction(ReqSubmissionAction action)
        {
            switch (action)
            {
                case ReqSubmissionAction.RequestInterview:
                    RequestInterview();
                    break;
                case ReqSubmissionAction.Decline:
                    LoadDeclineReasons();
                    break;
                case ReqSubmissionAction.ExtendOffer:
                    DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("sure_you_want_extendoffer_que", false), CultureUtility.GetResxNameByValue("Confirm_BTN", false),
                        CultureUtility.GetResxNameByValue("Btn_OK", false), CultureUtility.GetResxNameByValue("Cancel", false), (confirmed) =>
                        {
                            if (confirmed)
                                ExtendOfferCandidate();
                        });
                    break;
                case ReqSubmissionAction.ViewResumeText:
                    LoadNMIOptionsData((int)DetailNeedMoreInfoType.ViewResume);
                    break;
                case ReqSubmissionAction.ViewScoreSelected:
                case ReqSubmissionAction.Competencies:
                case ReqSubmissionAction.Certifications:
                    AppNavigationService.NavigateTo(new CandidateViewScoreContentPageViewModel(submittalsInterviewData.ReqID, submittal.ReqCandID, action == ReqSubmissionAction.Certifications, action == ReqSubmissionAction.ViewScoreSelected));
                    break;
            }
        }

        /// <summary>
        /// Loads the client's submission decline reasons, then opens the reason popup.
        /// </summary>
        private void LoadDeclineReasons()
        {
            IsBusy = true;
            var request = new RequisitionSubmissionDeclineReasonsRequest
            {
                ClientID = submittal.ClientID,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<RequisitionSubmissionDeclineReasonsRequest, RequisitionSubmissionDeclineReasonsResponse>(request, "GetRequisitionSubmissionDeclineReasonsRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        CancelReasons = response.DeclineReasons.Select(reason => new DropDownItem { Name = reason.Text, Value = reason.Value }).ToList();
                        DeclineReasons = new ObservableCollection<DeclineReason> { new DeclineReason() };
                        ApprovePopOverConentview.Content = new TELNOTRAInterviewReasonPopup(new ReasonPopupUI
                        {
                            PopupTitle = CultureUtility.GetResxNameByValue("BTN_DECLINE_CANDIDATE", false),
                            CancelButtonText = CultureUtility.GetResxNameByValue("Cancel", false),
                            CommentLabel = CultureUtility.GetResxNameByValue("Comments", false),
                            IsVisibalReason = true,
                            TelnotraDropDownCaption = CultureUtility.GetResxNameByValue("Choose_Reason", false),
                            SubmitButtonText = CultureUtility.GetResxNameByValue("Submit", false)
                        })
                        {
                            ReasonsUpdateList = DeclineReasons,
                            ReasonTappedCommand = ReasonTappedCommand,
                            SubmitProccessCommand = DeclineCandidateCommand,
                            CloseActionPopupCommand = CloseActionPopupCommand
                        };
                        IsApprovePopupVisible = true;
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
            });
        }

        /// <summary>
        /// Declines the candidate with the reason and comment of the popup.
        /// </summary>
        private void DeclineCandidate()
        {
            IsBusy = true;
            var request = new DeclineCandidateRequest
            {
                DeclineReason = DeclineReasons.First().Note,
                DeclineReasonID = DeclineReasons.First().ReasonID,
                ReqCandID = submittal.ReqCandID,
                ReqSubID = ReqSubID,
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<DeclineCandidateRequest, DeclineCandidateResponse>(request, "DeclineCandidateRequest", (response) => AfterSubmittalAction(response));
        }

        /// <summary>
        /// Sends the offer, or the hire, of this candidate.
        /// </summary>
        private void ExtendOfferCandidate()
        {
            IsBusy = true;
            var request = new ExtendHireOrOfferCandidateRequest
            {
                ReqCandID = submittal.ReqCandID,
                ReqSubID = ReqSubID,
                ReqID = submittalsInterviewData.ReqID,
                OrgLevelID = submittalsInterviewData.OrgLevelID,
                ClientID = submittal.ClientID,
                RequireVendorToAcceptOffer = submittalsInterviewData.RequireVendorToAcceptOffer,
                PreQualifiedCandidateOnly = submittalsInterviewData.PreQualifiedCandidateOnly,
                CandidateScore = submittal.CandidateScore,
                HireorOfferAction = submittal.IsHire ? CultureUtility.GetResxNameByValue("Hire", false) : CultureUtility.GetResxNameByValue("Offer", false),
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ExtendHireOrOfferCandidateRequest, ExtendHireOrOfferCandidateResponse>(request, "ExtendHireOrOfferCandidateRequest", (response) => AfterSubmittalAction(response));
        }

        /// <summary>
        /// On success returns to the submittals list and loads it again, so it shows the new status.
        /// </summary>
        private void AfterSubmittalAction(ResponseBase response)
        {
            try
            {
                if (response.ResultSuccess)
                {
                    IsApprovePopupVisible = false;
                    AppNavigationService.GoBack();
                    if (AppNavigationService.GetCurrentPage("submittalslistcontentpage")?.BindingContext is ManageSubmittalsListContentPageViewModel manageSubmittalContext)
                    {
                        manageSubmittalContext.ManageSubmittalsListPageVM.TempSubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                        manageSubmittalContext.ManageSubmittalsListPageVM.SubmittalsList = new ObservableCollection<RequisitionSubmittal>();
                        manageSubmittalContext.ManageSubmittalsListPageVM.LoadSumittalList();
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

        #endregion

        #region Interview

        /// <summary>
        /// Requests the submittal's interview details and opens the next interview page; the edit
        /// mode set by the caller on interviewDetails is carried onto the response.
        /// </summary>
        public void RequestInterview(int action = -1, bool isFromCompare = false, bool isFromPush = false)
        {
            IsBusy = true;
            submittalsInterviewData.IsFromCompare = isFromCompare;
            var request = new InterviewDetailsRequest
            {
                InterviewDetailsRequestData = new InterviewDetailsRequestData
                {
                    Action = action,
                    ContactID = UserSession.LoggedonUser.UserID,
                    ReqID = submittalsInterviewData.ReqID,
                    ReqSubID = ReqSubID
                },
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "GetInterviewDetailsRequest",
                  (InterviewDetailsResponse response) =>
                  {
                      try
                      {
                          if (response.ResultSuccess)
                          {
                              response.ReqID = submittalsInterviewData.ReqID;
                              response.IsEditMode = interviewDetails.IsEditMode;
                              interviewDetails = response;
                              interviewDetails.InterviewStatus = response.ReqSubActivityStatus;
                              interviewDetails.InterviewFormattedDateTime = response.ReqSubActIntrvDate + " " + interviewDetails.ReqSubActIntrvTime + " " + interviewDetails.TZAbbreviation;
                              NextInterviewScreen(action);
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
                  });
        }

        /// <summary>
        /// Edit mode opens the edit page; any other action opens the interview request page.
        /// </summary>
        private void NextInterviewScreen(int action)
        {
            try
            {
                if (interviewDetails.IsEditMode)
                {
                    interviewDetails.PageTitle = CultureUtility.GetResxNameByValue("Edit_Interview");
                    AppNavigationService.NavigateTo(new AddEditInterviewPageViewModel(interviewDetails, action, submittalsInterviewData.IsFromSubmission, false));
                }
                else
                {
                    interviewDetails.PageTitle = CultureUtility.GetResxNameByValue("Interview_Request");
                    AppNavigationService.NavigateTo(new InterviewRequestPageViewModel(interviewDetails, submittalsInterviewData.IsFromSubmission, false, false, submittalsInterviewData.ReqTypeID), true);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
