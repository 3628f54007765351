/*
 * Pages through a purchase order line item's change history for a bound list. The constructor
 * stores the line item ID and requests the first page. Each later call asks the host service for
 * up to ten rows, starting at the number of rows already shown. Rows are merged into a temporary
 * collection, which is then copied into the bound collection. IsBusy stops a second request from
 * starting until the callback's finally block clears it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class MilestonePOLineItemHistoryPageViewModel : BaseListViewModel
    {
        /// <summary>
        /// Line item whose history is requested; set once in the constructor before the first load.
        /// </summary>
        private int purchaseOrderLineItemID;
        private ObservableCollection<POLineItemHistory> _milestonePOLineItemHistoryCollection;
        public ObservableCollection<POLineItemHistory> MilestonePOLineItemHistoryCollection
        {
            get { return _milestonePOLineItemHistoryCollection ?? (_milestonePOLineItemHistoryCollection = new ObservableCollection<POLineItemHistory>()); }
            set { SetProperty(ref _milestonePOLineItemHistoryCollection, value, "MilestonePOLineItemHistoryCollection"); }
        }

        /// <summary>
        /// Accumulates every unique row across pages; the bound collection is rebuilt from it after
        /// each successful response, so that property is assigned a new collection every time.
        /// </summary>
        private ObservableCollection<POLineItemHistory> _tempMilestonePOLineItemHistoryCollection;
        public ObservableCollection<POLineItemHistory> TempMilestonePOLineItemHistoryCollection
        {
            get { return _tempMilestonePOLineItemHistoryCollection ?? (_tempMilestonePOLineItemHistoryCollection = new ObservableCollection<POLineItemHistory>()); }
            set { _tempMilestonePOLineItemHistoryCollection = value; }
        }

        public ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MilestonePOLineItemHistoryPageViewModel"/> class.
        /// </summary>
        public MilestonePOLineItemHistoryPageViewModel(int purchaseOrderLineItemID)
        {
            // An exception from the first load is logged and not rethrown, so the view model is
            // still created even if the request could not be started.
            try
            {
                this.purchaseOrderLineItemID = purchaseOrderLineItemID;
                LoadEngagementPOLineItemHistory();
            }
            catch (Exception ex)
            {
                // Add to log file
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Stops paging once a non-empty list has reached RecordCount; otherwise it requests the
        /// next page. Example: with RecordCount 25 and 20 rows shown, the offset is 20 and the
        /// reply adds up to 5 rows; the next call then takes the early return and sets ItemTreshold
        /// to -1.
        /// </summary>
        private void LoadEngagementPOLineItemHistory(bool isFromLoadMore = false)
        {
            // Drops overlapping calls; the flag is cleared either in the early-return branch or in
            // the callback's finally block.
            if (IsBusy)
                return;
            IsBusy = true;

            if (MilestonePOLineItemHistoryCollection.Any() && MilestonePOLineItemHistoryCollection.Count >= RecordCount)
            {
                IsBusy = false;
                // Disable further trigger of LoadMore Event
                ItemTreshold = -1;
                return;
            }
            // Always true when reached, since the check above only lets through an empty list or
            // one shorter than RecordCount.
            if (MilestonePOLineItemHistoryCollection.Count <= 0 || MilestonePOLineItemHistoryCollection.Count < RecordCount)
            {
                // Show loading indicator in footer
                if (!isFromLoadMore)
                    ItemTreshold = 1;
                var request = new EngagementPOLineItemHistoryRequest
                {
                    PurchaseOrderLineItemID = purchaseOrderLineItemID,
                    PageSize = 10,
                    OffSet = MilestonePOLineItemHistoryCollection.Count,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                ServiceCaller.CallHostService(request, "GetPOLineItemHistoryRequest", (EngagementPOLineItemHistoryResponse response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            // Rows are deduplicated by ColumnName, so a row whose column already
                            // appears is skipped and the shown count can stay below the server's
                            // ResultCount.
                            foreach (var item in response.POLineItemHistories)
                            {
                                if (!TempMilestonePOLineItemHistoryCollection.Any(q => q.ColumnName == item.ColumnName))
                                {
                                    TempMilestonePOLineItemHistoryCollection.Add(item);
                                }
                            }
                            MilestonePOLineItemHistoryCollection = TempMilestonePOLineItemHistoryCollection.ToObservableCollection();
                            // Deciding whether NoRecordFoundImage shoould appear or not
                            IsVisibleNoRecords = MilestonePOLineItemHistoryCollection.Count == 0;
                            // ResultCount from the latest reply replaces RecordCount and drives
                            // the stop check on the next call.
                            RecordCount = response.ResultCount;
                            // An empty result also turns off load-more, since there is nothing to
                            // page past.
                            if (MilestonePOLineItemHistoryCollection.Count == 0)
                                ItemTreshold = -1;
                        }
                        else
                        {
                            // On failure the collections and RecordCount are left as they were.
                            DialogService.ShowMessage(response, "");
                        }
                    }
                    catch (Exception exception)
                    {
                        LoggerService.LogException(exception, true);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }
    }
}
