using System;
using System.Collections.ObjectModel;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// InterviewHistory Page View Model
    /// </summary>
    public class InterviewHistoryPageViewModel : BaseListViewModel
    {
        #region Private Variables

        /// <summary>
        /// The _interview history
        /// </summary>
        private ObservableCollection<ReqSubActivity> _interviewHistory;

        #endregion Private Variables

        #region Private Properties

        /// <summary>
        /// Gets or sets the interview details response.
        /// </summary>
        /// <value>
        /// The interview details response.
        /// </value>
        private InterviewDetailsResponse InterviewDetailsResponse { get; set; }

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the interview history.
        /// </summary>
        /// <value>
        /// The interview history.
        /// </value>
        public ObservableCollection<ReqSubActivity> InterviewHistory
        {
            get => _interviewHistory ?? (_interviewHistory = new ObservableCollection<ReqSubActivity>());
            set => SetProperty(ref _interviewHistory, value);
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InterviewHistoryPageViewModel"/> class.
        /// </summary>
        /// <param name="interviewdetailsresponse">The interviewdetailsresponse.</param>
        public InterviewHistoryPageViewModel(InterviewDetailsResponse interviewdetailsresponse)
        {
            // Any failure while loading is logged, not thrown, so the page still opens, possibly
            // with an empty history.
            try
            {
                InterviewDetailsResponse = interviewdetailsresponse;
                LoadInterviewHistory();
            }
            catch (Exception exe)
            {
                LoggerService.LogException(exe, true);
            }
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Loads the interview history.
        /// </summary>
        private void LoadInterviewHistory()
        {
            // Starts from a fresh collection on each load so entries from an earlier response are
            // not kept alongside the new ones.
            InterviewHistory = new ObservableCollection<ReqSubActivity>();

            // A null activity list shows the empty-state message. An empty but non-null list adds
            // nothing and leaves the no-records flag unchanged.
            if (InterviewDetailsResponse.ReqSubActivitiesForInterviewDetails != null)
            {
                foreach (var interviewHistoryItem in InterviewDetailsResponse.ReqSubActivitiesForInterviewDetails)
                {
                    // Copies the type name into the field the history list displays, changing the
                    // items of the response in place.
                    interviewHistoryItem.ReqSubActInterType = interviewHistoryItem.InterviewTypeName;
                    // Appends the localized "minutes" label to the duration. Loading the same
                    // response twice would append it twice, for example "30 minutes minutes".
                    interviewHistoryItem.ReqSubActIntrvDuration = interviewHistoryItem.ReqSubActIntrvDuration + " " + CultureUtility.GetResxNameByValue("minutes");
                    InterviewHistory.Add(interviewHistoryItem);
                }
            }
            else
            {
                IsVisibleNoRecords = true;
            }
        }

        #endregion Private Methods
    }
}
