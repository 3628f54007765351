namespace CalbeNex.ViewModels
{
    /// <summary>
    /// InterviewReqSummary Page View Model
    /// </summary>
    public class InterviewReqSummaryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InterviewReqSummaryPageViewModel"/> class.
        /// </summary>
        public InterviewReqSummaryPageViewModel()
        {

        }
    }
}
