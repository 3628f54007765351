using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Side-by-side comparison of the submittals ticked on the manage submittals list; the
    /// interview pages reach it through the "comparecandidatepage" StyleId. The interview flow is
    /// the candidate detail's, run for the compared submittal set in ReqSubID.
    /// </summary>
    public class CompareCandidatePageViewModel : CandidateDetailPageViewModel
    {
        #region Private Variables

        private int reqID;
        private ObservableCollection<RequisitionSubmittal> _compareCandidates;
        private Command<RequisitionSubmittal> _viewScoreCommand;

        #endregion

        #region Public Properties

        public List<SelectCandidate> SelectedCandidates { get; set; }

        /// <summary>
        /// The compared candidates as the server returned them.
        /// </summary>
        public ObservableCollection<RequisitionSubmittal> CompareCandidates
        {
            get => _compareCandidates ?? (_compareCandidates = new ObservableCollection<RequisitionSubmittal>());
            set => SetProperty(ref _compareCandidates, value);
        }

        /// <summary>
        /// Opens the tapped candidate's score (ReqSubmissionAction.ViewScoreSelected).
        /// </summary>
        public Command<RequisitionSubmittal> ViewScoreCommand
        {
            get
            {
                return _viewScoreCommand ?? (_viewScoreCommand = new Command<RequisitionSubmittal>((candidate) =>
                {
                    try
                    {
                        AppNavigationService.NavigateTo(new CandidateViewScoreContentPageViewModel(reqID, candidate.ReqCandID, false, true));
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, (_) => !IsBusy));
            }
        }

        #endregion

        #region Constructor

        public CompareCandidatePageViewModel(int reqID, List<SelectCandidate> selectCandidates, int orgLevelID, bool requireVendorToAcceptOffer, bool preQualifiedCandidateOnly, string reqName, ManageSubmittalsInterviewData manageSubmittalsInterviewData, int reqTypeID)
            : base(manageSubmittalsInterviewData, null)
        {
            // The requisition's ID, type and flags travel in manageSubmittalsInterviewData as well.
            this.reqID = reqID;
            SelectedCandidates = selectCandidates ?? new List<SelectCandidate>();
            Title = reqName;
            DetailPageHeader = CultureUtility.GetResxNameByValue("Compare_Candidates");
            LoadCompareCandidates();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Requests the ticked submittals of the requisition, in the user's language.
        /// </summary>
        private void LoadCompareCandidates()
        {
            try
            {
                IsBusy = true;
                var request = new CandidatesCompareRequest
                {
                    ReqID = reqID,
                    ReqSubIDs = SelectedCandidates.Select(c => c.ReqSubID).ToList(),
                    UserPreferredLanguageID = App.UserSession.LoggedonUser.UserPreferredLanguageID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<CandidatesCompareRequest, CandidatesCompareResponse>(request, HostServices.GET_CANDIDATEDCOMPARE_REQUEST, (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            CompareCandidates = new ObservableCollection<RequisitionSubmittal>(response.Candidates ?? new List<RequisitionSubmittal>());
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
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
