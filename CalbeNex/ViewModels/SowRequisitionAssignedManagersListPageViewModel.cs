/*
 * Loads the managers assigned to one requisition page by page and shows them as a growing
 * observable list. The constructor requests the first page, and ItemTresholdReachedCommand
 * requests each later page with isFromLoadMore set to true. Both paths go through
 * GetRequisitionAssignedManager, which uses IsBusy as a gate. It compares the list length with the
 * server's RecordCount to decide whether another page is needed. Each successful response
 * overwrites RecordCount and appends its managers, so the list length also serves as the next
 * request's offset.
 */
namespace CalbeNex.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using static CalbeNex.App;
    using CalbeNex.Models;
    using CalbeNex.Utilities;
    using Xamarin.Forms;

    /// <summary>
    /// SOW Requisition managers list page view model
    /// </summary>
    public class SowRequisitionAssignedManagersListPageViewModel : BaseListViewModel
    {
        #region Fields

        /// <summary>
        /// The requisition identifier
        /// </summary>
        private int reqID;

        /// <summary>
        /// The requisition assigned manager list
        /// </summary>
        private ObservableCollection<SOWManagers> _requisitionAssignedManagerList;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SowRequisitionAssignedManagersListPageViewModel"/> class
        /// </summary>
        /// <param name="reqId">The requisition identifier.</param>
        public SowRequisitionAssignedManagersListPageViewModel(int reqId)
        {
            try
            {
                this.reqID = reqId;

                this.IsVisibleNoRecords = false;
                // The can-execute check mirrors the IsBusy gate inside the method, so the command
                // reports itself unavailable while a page request is in flight; passing true
                // leaves ItemTreshold unchanged on load-more calls.
                this.ItemTresholdReachedCommand = new Command((obj) =>
                {
                    this.GetRequisitionAssignedManager(true);
                },
                (obj) => !IsBusy);

                this.GetRequisitionAssignedManager();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the item treshold command reached command.
        /// </summary>
        /// <value>
        /// The item treshold command reached command.
        /// </value>
        public System.Windows.Input.ICommand ItemTresholdReachedCommand { get; set; }

        /// <summary>
        /// Gets or sets Requisition Assigned Manager List
        /// </summary>
        public ObservableCollection<SOWManagers> RequisitionAssignedManagerList
        {
            get
            {
                // The list is created lazily so that the Any, Count and Add calls in the loader
                // never meet a null list.
                return this._requisitionAssignedManagerList ?? (this._requisitionAssignedManagerList = new ObservableCollection<SOWManagers>());
            }
            set
            {
                this.SetProperty<ObservableCollection<SOWManagers>>(ref this._requisitionAssignedManagerList, value);
            }
        }

        #endregion


        #region Method

        /// <summary>
        /// Gets Requisition Assigned Manager List
        /// </summary>
        /// <param name="isFromLoadMore">Is From Load More.</param>
        private void GetRequisitionAssignedManager(bool isFromLoadMore = false)
        {
            // If view model is busy whilst getting data, do nothing.
            if (this.IsBusy)
            {
                return;
            }

            // Busy Indicator true
            this.IsBusy = true;

            // A non-empty list whose length has reached RecordCount means every record is loaded,
            // so no request is sent and ItemTreshold is set to -1. IsBusy is reset here because no
            // response callback will reset it. With RecordCount 23 and 23 rows held, this branch
            // stops further loading.
            if (this.RequisitionAssignedManagerList.Any() && this.RequisitionAssignedManagerList.Count >= this.RecordCount)
            {
                this.IsBusy = false;
                this.ItemTreshold = -1;
                return;
            }

            // An empty list always sends a request, which lets the first call run before the
            // server has reported RecordCount.
            if (this.RequisitionAssignedManagerList.Count <= 0 || (this.RequisitionAssignedManagerList.Count < this.RecordCount))
            {
                if (!isFromLoadMore)
                {
                    this.ItemTreshold = 1;
                }

                // OffSet is the number of rows already held, so with a page size of 10 and
                // RecordCount 23 the requests use offsets 0, 10 and 20, ending with 23 rows.
                SOWRequisitionManagersRequest sOWRequisitionManagersRequest = new SOWRequisitionManagersRequest
                {
                    ReqID = this.reqID,
                    OffSet = this.RequisitionAssignedManagerList.Count,
                    PageSize = 10,
                    LoggedonUser = UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<SOWRequisitionManagersRequest, SOWRequisitionManagersResponse>(sOWRequisitionManagersRequest, "GetSOWRequisitionManagersRequest", (response) =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                this.RecordCount = response.RecordCount;
                                foreach (var item in response.Managers)
                                {
                                    this.RequisitionAssignedManagerList.Add(item);
                                }
                            }
                            else
                            {
                                // Show pop-up message
                                DialogService.ShowMessage(response, "");
                            }

                            // This runs after both success and failure, so after a failed request
                            // the flag follows whatever RecordCount already held.
                            this.IsVisibleNoRecords = this.RecordCount == 0;
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, true);
                        }
                        finally
                        {
                            // Clearing IsBusy in finally keeps an exception in the handler from
                            // leaving both this method and the command blocked.
                            this.IsBusy = false;
                        }
                    });
            }
        }

        #endregion
    }
}
