using System;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Detail of one submittal opened from the manage submittals list; the interview pages reach it
    /// through the "candidatedetailpage" StyleId to re-request the candidate's interview.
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

        #endregion

        #region Constructor

        public CandidateDetailPageViewModel(ManageSubmittalsInterviewData manageSubmittalsInterviewData, RequisitionSubmittal requisitionSubmittal) : base()
        {
            submittalsInterviewData = manageSubmittalsInterviewData ?? new ManageSubmittalsInterviewData();
            ReqSubID = requisitionSubmittal?.ReqSubID ?? 0;
            Title = requisitionSubmittal?.Name;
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
