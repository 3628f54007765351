/*
 * Loads the status history of one interview submission in pages of ten entries and exposes it for
 * binding. The constructor stores the interview details and requests the first page.
 * ItemTresholdReachedCommand requests later pages, and its can-execute check returns false while
 * IsBusy is set. Each page goes into TempSubmissionHistory, which then replaces SubmissionHistory
 * as a new collection. IsBusy, RecordCount and ItemTreshold are shared by both paths to prevent
 * overlapping requests and to end paging.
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
    public class SubmissionHistoryPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// The setter ignores null, so the lazily created collection is never replaced by null.
        /// </summary>
        ObservableCollection<SubStatusHistory> _submissionHistory;

        /// <summary>
        /// Collects every page loaded so far; SubmissionHistory is rebuilt from it after each page.
        /// </summary>
        List<SubStatusHistory> _tempSubmissionHistory;

        InterviewDetailsResponse InterviewDetailsResponse { get; set; }

        public ICommand ItemTresholdReachedCommand { get; set; }

        public ObservableCollection<SubStatusHistory> SubmissionHistory
        {
            get => _submissionHistory ?? (_submissionHistory = new ObservableCollection<SubStatusHistory>());
            set
            {
                if (value != null)
                {
                    SetProperty(ref _submissionHistory, value);
                }
            }
        }

        public List<SubStatusHistory> TempSubmissionHistory
        {
            get => _tempSubmissionHistory ?? (_tempSubmissionHistory = new List<SubStatusHistory>());
            set => _tempSubmissionHistory = value;
        }

        public SubmissionHistoryPageViewModel(InterviewDetailsResponse interviewdetailsresponse)
        {
            // Setup exceptions are logged, not rethrown, so the view model is still created.
            try
            {
                InterviewDetailsResponse = interviewdetailsresponse;

                // The first page is requested before the command exists.
                LoadSubmissionHistory();

                ItemTresholdReachedCommand = new Command((obj) => {
                    LoadSubmissionHistory(true);
                },
                (_) => !IsBusy);

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// It returns at once while busy, stops when everything known is loaded, and otherwise
        /// requests the next page using the current count as the offset.
        /// </summary>
        private void LoadSubmissionHistory(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            //If load more, we first need to validate the list count
            if (SubmissionHistory.Any() && SubmissionHistory.Count >= RecordCount)
            {
                IsBusy = false;
                // -1 marks paging as finished; for example, 25 loaded with RecordCount 25 ends it
                // here.
                ItemTreshold = -1;
                return;
            }


            // This runs when the list is empty or shorter than RecordCount; for example, 10 of 25
            // loaded requests offset 10.
            if (SubmissionHistory.Count <= 0 || SubmissionHistory.Count < RecordCount)
            {
                if (!isFromLoadMore)
                {
                    // A fresh load resets the threshold to 1; load-more calls leave it as it is.
                    ItemTreshold = 1;
                }

                // Without interview details, both IDs fall back to 0.
                var submissionHistoryRequest = new SubmissionHistoryRequest
                {
                    UserTypeId = InterviewDetailsResponse != null ? InterviewDetailsResponse.ContactID : 0,
                    ReqSubID = InterviewDetailsResponse != null ? InterviewDetailsResponse.ReqSubID : 0,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    OffSet = SubmissionHistory.Count,
                    PageSize = 10
                };

                // IsBusy stays set until this callback runs, which blocks concurrent loads.
                ServiceCaller.CallHostService<SubmissionHistoryRequest, SubmissionHistoryResponse>(submissionHistoryRequest
                , "GetSubmissionHistoryRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // The no-records flag follows the server's total, not this page's
                            // size.
                            IsVisibleNoRecords = response.RecordCount == 0 ? true : false;

                            if (response != null && response.ReqSubStatusHistory.Any() &&
                                response.ReqSubStatusHistory.Count == RecordCount)
                            {
                                ItemTreshold = -1;
                                return;
                            }

                            foreach (var item in response.ReqSubStatusHistory)
                            {
                                TempSubmissionHistory.Add(item);
                            }
                            // The whole property is replaced rather than added to in place.
                            SubmissionHistory = TempSubmissionHistory.ToObservableCollection();

                            // The stored total drives the guards at the start of the next call.
                            RecordCount = response.RecordCount;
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
                        // This runs in finally, so an exception or the early return above still
                        // allows the next load.
                        IsBusy = false;
                    }


                });
            }


        }
    }
}
