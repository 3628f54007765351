using System;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Hosts the candidate's resume view.
    /// </summary>
    public class CandidateViewResumeContentPageViewModel : BaseDetailViewModel
    {
        private Xamarin.Forms.ContentView _viewResumeContent;
        public Xamarin.Forms.ContentView ViewResumeContent
        {
            get => _viewResumeContent;
            set
            {
                SetProperty(ref _viewResumeContent, value);
            }
        }

        /// <summary>
        /// isFromExternalScreen is true when the resume is opened from a page other than the
        /// candidate detail (submit candidate, the submission list).
        /// </summary>
        public CandidateViewResumeContentPageViewModel(int reqCandID, int reqSubID, bool isFromExternalScreen)
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("Resume");
                ViewResumeContent = AppNavigationService.GetContentView(new CandidateViewResumePageViewModel(reqCandID, reqSubID));
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
