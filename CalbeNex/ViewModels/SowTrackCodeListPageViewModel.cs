/*
 * Loads the track codes of one requisition in pages of 20 and adds display text to each one before
 * it enters the observable list. The constructor fetches the first page and
 * ItemTresholdReachedCommand fetches the later ones, both through GetTrackCodeList. That method
 * uses IsBusy to allow one request at a time and compares the list length with the server-reported
 * record count to decide when to stop. It sends the list length as the offset. Successful
 * responses replace RecordCount and append their items, and IsBusy is released in the callback's
 * finally block.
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
    /// SOW Requisition TrackCode List Page View Model
    /// </summary>
    public class SowTrackCodeListPageViewModel : BaseListViewModel
    {
        #region Fields

        /// <summary>
        /// The requisition identifier
        /// </summary>
        private int reqID;

        /// <summary>
        /// The requisition track code list.
        /// </summary>
        private ObservableCollection<Trackcode> _requisitionTrackCodeList;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SowTrackCodeListPageViewModel"/> class
        /// </summary>
        /// <param name="reqId">The requisition identifier.</param>
        public SowTrackCodeListPageViewModel(int reqId)
        {
            try
            {
                this.reqID = reqId;

                this.IsVisibleNoRecords = false;
                // Can-execute returns false while IsBusy is set, matching the gate at the top of
                // GetTrackCodeList; passing true keeps ItemTreshold unchanged on load-more
                // requests.
                this.ItemTresholdReachedCommand = new Command((obj) =>
                {
                    this.GetTrackCodeList(true);
                },
                (obj) => !IsBusy);

                this.GetTrackCodeList();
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
        /// Gets or sets Requisition Track Code List
        /// </summary>
        public ObservableCollection<Trackcode> RequisitionTrackCodeList
        {
            get
            {
                // The list is created on first read so the count checks and Add calls in
                // GetTrackCodeList always have a list to work on.
                return this._requisitionTrackCodeList ?? (this._requisitionTrackCodeList = new ObservableCollection<Trackcode>());
            }
            set
            {
                this.SetProperty<ObservableCollection<Trackcode>>(ref this._requisitionTrackCodeList, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets Requisition Track Code List
        /// </summary>
        /// <param name="isFromLoadMore">Is From Load More.</param>
        private void GetTrackCodeList(bool isFromLoadMore = false)
        {
            // If view model is busy whilst getting data, do nothing.
            if (this.IsBusy)
            {
                return;
            }

            // Busy Indicator true
            this.IsBusy = true;

            // Once a non-empty list holds RecordCount or more rows, nothing is requested and
            // ItemTreshold becomes -1. IsBusy must be cleared here because no response callback
            // will run. For example, 45 rows held against a RecordCount of 45 ends here.
            if (this.RequisitionTrackCodeList.Any() && this.RequisitionTrackCodeList.Count >= this.RecordCount)
            {
                this.IsBusy = false;
                this.ItemTreshold = -1;
                return;
            }

            // The empty-list case is what lets the first request go out before the server has
            // reported any record count.
            if (this.RequisitionTrackCodeList.Count <= 0 || (this.RequisitionTrackCodeList.Count < this.RecordCount))
            {
                if (!isFromLoadMore)
                {
                    this.ItemTreshold = 1;
                }

                // ReqID is sent as a string here, and OffSet equals the rows already held. With
                // RecordCount 45, the calls use offsets 0, 20 and 40, and the last one returns 5
                // rows.
                RequisitionViewTrackCodeRequest trackCodeRequest = new RequisitionViewTrackCodeRequest
                {
                    ReqID = this.reqID.ToString(),
                    OffSet = this.RequisitionTrackCodeList.Count,
                    PageSize = 20,
                    LoggedonUser = UserSession.LoggedonUser,
                };

                ServiceCaller.CallHostService<RequisitionViewTrackCodeRequest, RequisitionViewTrackCodeResponse>(trackCodeRequest, "GetSOWRequisitionTrackCodeRequest", (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            this.RecordCount = response.recordCount;
                            // A missing TrackCodes collection is skipped, while the RecordCount
                            // from the same response has already been stored.
                            if (response.TrackCodes != null)
                            {
                                foreach (var item in response.TrackCodes)
                                {
                                    // Active arrives as text and is lowered before comparison, so
                                    // "True" or "TRUE" show as yes and any other value shows as
                                    // no; the boolean IsFinancialTracking maps straight to yes or
                                    // no.
                                    item.ActiveText = item.Active.ToLower() == "true" ? "yes" : "no";
                                    item.IsFinancialTrackingText = item.IsFinancialTracking ? "yes" : "no";
                                    this.RequisitionTrackCodeList.Add(item);
                                }
                            }
                        }
                        else
                        {
                            // Show pop-up message
                            DialogService.ShowMessage(response, "");
                        }

                        // This runs after success or failure, so it reflects the RecordCount from
                        // the last successful response or the value held before.
                        this.IsVisibleNoRecords = this.RecordCount == 0;
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                    finally
                    {
                        // Releasing IsBusy in finally means a failure while adding items still
                        // lets the next threshold command and the method's busy check go through.
                        this.IsBusy = false;
                    }
                });
            }
        }
        #endregion
    }
}
