/*
 * Fetches the adjustment history of one service invoice as soon as the view model is built, and
 * exposes it as a bindable collection. The constructor stores the invoice id and calls LoadList.
 * LoadList sets IsBusy, sends a request with the logged-on user and that id through ServiceCaller,
 * and handles the reply in a callback. The callback either replaces AdjustmentHistory or shows the
 * failure message, then sets IsVisibleNoRecords from the collection's count and clears IsBusy.
 */
using System;
using System.Collections.ObjectModel;
using static CalbeNex.App;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// This is the ViewModel class for AdjustmentHistoryPage
    /// </summary>
    public class AdjustmentHistoryPageViewModel : BaseListViewModel
    {
        #region fields
        /// <summary>
        /// Invoice whose history is requested; it must be set before LoadList runs, because
        /// LoadList copies it into the request.
        /// </summary>
        int serviceInvoiceId;
        #endregion

        #region Properties
        private ObservableCollection<AdjustmentHistoryInfo> _adjustmentHistory;
        /// <summary>
        /// get,set propety of _adjustmentHistory
        /// </summary>
        public ObservableCollection<AdjustmentHistoryInfo> AdjustmentHistory
        {
            // Created on first read, so bindings and the Count check in LoadList's callback get an
            // empty collection instead of null when no successful response has arrived.
            get { return _adjustmentHistory ?? (_adjustmentHistory = new ObservableCollection<AdjustmentHistoryInfo>()); }
            set { SetProperty(ref _adjustmentHistory, value); }
        }

        #endregion

        #region Constructor
        public AdjustmentHistoryPageViewModel(int serviceInvoiceId)
        {
            try
            {
                this.serviceInvoiceId = serviceInvoiceId;
                LoadList();
            }
            catch (Exception exc)
            {
                // Catches only what is thrown while the request is being built and sent; failures
                // inside the response callback are logged by that callback's own catch.
                LoggerService.LogException(exc, true);
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// This method will make server call to get AdjustmentHistory data
        /// </summary>
        private void LoadList()
        {
            // Skips the request while another load is running; IsBusy is cleared again only in the
            // callback's finally block.
            if (IsBusy) return;
            IsBusy = true;

            var request = new AdjustmentHistoryRequest()
            {
                LoggedonUser = UserSession.LoggedonUser,
                ServiceInvoiceID = serviceInvoiceId
            };

            ServiceCaller.CallHostService<AdjustmentHistoryRequest, AdjustmentHistoryResponse>(request, "GetAdjustmentHistoryRequest", response =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        AdjustmentHistory = response.InvoiceAdjustments.ToObservableCollection();
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                    // Runs on both branches, so a failed call with no earlier data also raises the
                    // empty-state flag.
                    IsVisibleNoRecords = AdjustmentHistory.Count == 0;
                }
                catch (Exception exc)
                {
                    LoggerService.LogException(exc, true);
                }
                finally
                {
                    // Cleared in finally so that an exception in the handler does not leave the
                    // view model busy and block later loads.
                    IsBusy = false;
                }
            });
        }
        #endregion
    }
}
