using System.Collections.Generic;
using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Side-by-side comparison of the submittals ticked on the manage submittals list; the
    /// interview pages reach it through the "comparecandidatepage" StyleId. The interview flow is
    /// the candidate detail's, run for the compared submittal set in ReqSubID.
    /// </summary>
    public class CompareCandidatePageViewModel : CandidateDetailPageViewModel
    {
        #region Public Properties

        public List<SelectCandidate> SelectedCandidates { get; set; }

        #endregion

        #region Constructor

        public CompareCandidatePageViewModel(int reqID, List<SelectCandidate> selectCandidates, int orgLevelID, bool requireVendorToAcceptOffer, bool preQualifiedCandidateOnly, string reqName, ManageSubmittalsInterviewData manageSubmittalsInterviewData, int reqTypeID)
            : base(manageSubmittalsInterviewData, null)
        {
            // The requisition's ID, type and flags travel in manageSubmittalsInterviewData as well.
            SelectedCandidates = selectCandidates ?? new List<SelectCandidate>();
            Title = reqName;
        }

        #endregion
    }
}
