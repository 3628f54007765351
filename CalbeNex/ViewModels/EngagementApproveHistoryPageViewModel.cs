using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Class for EngagementApproveHistoryPageViewModel
    /// </summary>
    public class EngagementApproveHistoryPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Fixed when the view model is built, and sent with every page request.
        /// </summary>
        private int engagementID;
        private int clientId;
        private ObservableCollection<EngHistoryResponsecls> _engmenetApprovalHistory;
        /// <summary>
        /// Gets or sets the engmenet approval history.
        /// </summary>
        public ObservableCollection<EngHistoryResponsecls> EngmenetApprovalHistory
        {
            get => _engmenetApprovalHistory ?? (_engmenetApprovalHistory = new ObservableCollection<EngHistoryResponsecls>());
            set => SetProperty(ref _engmenetApprovalHistory, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EngagementApproveHistoryPageViewModel" /> class.
        /// </summary>
        /// <param name="engId">The eng identifier.</param>
        /// <param name="client">The client.</param>
        public EngagementApproveHistoryPageViewModel(int engId,int client)
        {
            try
            {
                engagementID = engId;
                clientId = client;
                // Only the first page is requested here; the list's threshold command asks for
                // the next ones.
                LoadList();
                ItemTresholdReachedCommand = new Command(obj => LoadList(), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Loads the list.
        /// </summary>
        private void LoadList()
        {
            // Ignores a call while a request is running. IsBusy is cleared in the callback's
            // finally block, or right away when the guard below skips the request.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            if (EngmenetApprovalHistory.Count <= 0 || EngmenetApprovalHistory.Count < RecordCount)
            {
                GetSOWApproveEngagementHistoriesRequest request = new GetSOWApproveEngagementHistoriesRequest
                {
                    EngagementID = engagementID,
                    ClientID = clientId,
                    PageSize = 10,
                    Offset = EngmenetApprovalHistory.Count,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<GetSOWApproveEngagementHistoriesRequest, GetSOWApproveEngagementHistoryResponse>(request, "GetSOWApproveEngagementHistoriesRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            RecordCount = response.RecordCount;
                            foreach (var history in response.HistoryResponse)
                            {
                                // Rows are added without a duplicate check, unlike the engagement
                                // list.
                                EngmenetApprovalHistory.Add(history);
                            }
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
                        }
                        // Shows the empty state and stops paging only when nothing at all has
                        // loaded, including after a failed call.
                        IsVisibleNoRecords = EngmenetApprovalHistory.Count == 0;
                        if (EngmenetApprovalHistory.Count == 0)
                        {
                            ItemTreshold = -1;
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
                IsBusy = false;
            }
        }
    }
}
