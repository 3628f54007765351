/*
 * Pages an engagement's history from the host service, 20 records per call. The constructor runs
 * the first load and wires ItemTresholdReachedCommand so the page can ask for more. Each request
 * uses the current collection count as its offset. The callback appends the results to a temporary
 * collection, reassigns the bound collection from it, and stores the response's RecordCount. Later
 * loads compare the loaded count with that RecordCount and set ItemTreshold to -1 once they match.
 * For example, with 40 loaded and RecordCount 45, the next call asks for offset 40. After it
 * returns, 45 >= 45, so the following call stops immediately.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Response = CalbeNex.Models.ResponseBase;

namespace CalbeNex.ViewModels
{
    public class EngagementHistoryPageViewModel : BaseListViewModel
    {
        #region Fields

        private int engagementID;

        private ObservableCollection<EngagementHistory> _engagementHistoryCollection;

        /// <summary>
        /// Accumulates the items from every page. The bound collection is rebuilt from it after
        /// each response.
        /// </summary>
        private ObservableCollection<EngagementHistory> _tempEngagementHistoryCollection;

        #endregion

        #region Properties      

        public ObservableCollection<EngagementHistory> EngagementHistoryCollection
        {
            get { return _engagementHistoryCollection ?? (_engagementHistoryCollection = new ObservableCollection<EngagementHistory>()); }
            set { SetProperty(ref _engagementHistoryCollection, value); }
        }

        public ObservableCollection<EngagementHistory> TempEngagementHistoryCollection
         {
            get { return _tempEngagementHistoryCollection ?? (_tempEngagementHistoryCollection = new ObservableCollection<EngagementHistory>()); }
            // Unlike the bound collection, this setter raises no property change notification.
            set { _tempEngagementHistoryCollection = value; }
        }

        #endregion

        #region Constructor

        public EngagementHistoryPageViewModel(int engagementId)
        {
            try
            {
                this.engagementID = engagementId;

                LoadList();

                // The command can run only while no load is in progress. It passes true so
                // ItemTreshold is left as it is.
                ItemTresholdReachedCommand = new Command(obj => LoadList(true), _ => !IsBusy);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Commands

        public ICommand ItemTresholdReachedCommand { get; set; }

        #endregion

        #region Methods  

        private void LoadList(bool isFromLoadMore = false)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            // Once the loaded count reaches the server's RecordCount, the method clears IsBusy,
            // sets ItemTreshold to -1 and makes no request.
            if (EngagementHistoryCollection != null 
                && EngagementHistoryCollection.Any() 
                && EngagementHistoryCollection.Count >= RecordCount)
            {
                IsBusy = false;
                ItemTreshold = -1;
                return;
            }

            if (EngagementHistoryCollection?.Count <= 0 
                || EngagementHistoryCollection?.Count < RecordCount)
            {
                // Only a non-load-more call resets ItemTreshold to 1.
                if (!isFromLoadMore)
                {
                    ItemTreshold = 1;
                }

                // Offset is the number of records already loaded, so each call asks for the next
                // page of up to 20.
                var requestObj = new GetSOWEngagementHistoriesRequest()
                {
                    EngagementID = engagementID,
                    PageSize = 20,
                    Offset = EngagementHistoryCollection.Count,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService<GetSOWEngagementHistoriesRequest, GetEngagementHistoryResponse>
                    (requestObj, "GetSOWEngagementHistoriesRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            foreach (var EngagementHistory in response.EngagementHistory)
                            {
                                TempEngagementHistoryCollection.Add(EngagementHistory);
                            }
                            // The bound collection is reassigned through SetProperty instead of
                            // being added to item by item.
                            EngagementHistoryCollection = TempEngagementHistoryCollection.ToObservableCollection();

                            IsVisibleNoRecords = EngagementHistoryCollection.Count == 0;

                            // This RecordCount is what the guard at the top of LoadList compares
                            // against on the next call.
                            RecordCount = response.RecordCount;
                        }
                        else
                        {
                            DialogService.ShowMessage(response, "");
                        }

                        if (EngagementHistoryCollection.Count == 0)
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
                        // IsBusy is cleared in finally so the threshold command can run again even
                        // if processing fails.
                        IsBusy = false;
                    }
                });
            }
        }
        #endregion
    }
}
