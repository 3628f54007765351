/*
 * Fetches a requisition's work schedule from the host service and keeps the response for binding.
 * The constructor records the requisition ID and PI flag, then starts a load. The loader is
 * public, so it can be called again later, and it hands the raw response to an optional callback.
 * Before each request the client ID is worked out again from the session, using the client from
 * the vendor contacts for vendor users. IsBusy lets only one request be pending and is cleared
 * before the callback runs.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Requisition work schedule page view model.
    /// </summary>
    public class RequisitionWorkSchedulePageViewModel : BaseDetailViewModel
    {
        #region Variables
        private int _clientID;
        private int _reqID;
        private RequisitionWorkScheduleResponse _requisitionWorkSchedule;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Sent with every request as IsPIReq; set from the constructor argument, which defaults to
        /// false.
        /// </summary>
        public bool IsPIReq { get; set; }
        /// <summary>
        /// Gets or sets the client I.
        /// </summary>
        /// <value>The client I.</value>
        public int ClientID
        {
            get { return _clientID; }
            // Stored directly without SetProperty; the loader overwrites it before each request.
            set { _clientID = value; }
        }

        /// <summary>
        /// Gets or sets the req I.
        /// </summary>
        /// <value>The req I.</value>
        public int ReqID
        {
            get { return _reqID; }
            set { _reqID = value; }
        }

        /// <summary>
        /// Gets or sets the requisition work schedule.
        /// </summary>
        /// <value>The requisition work schedule.</value>
        public RequisitionWorkScheduleResponse RequisitionWorkSchedule
        {
            // Returns an empty response until a load succeeds, so bindings never read null.
            get { return _requisitionWorkSchedule ?? (_requisitionWorkSchedule = new RequisitionWorkScheduleResponse()); }
            set { SetProperty(ref _requisitionWorkSchedule, value); }
        }

        /// <summary>
        /// Gets or sets the record count.
        /// </summary>
        /// <value>The record count.</value>
        public int RecordCount { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:CalbeNex.ViewModels.RequisitionWorkSchedulePageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req I.</param>
        /// <param name="isPIReq">If set to <c>true</c> is PI req.</param>
        public RequisitionWorkSchedulePageViewModel(int reqID , bool isPIReq = false)
        {
            // The loader catches its own exceptions; this catch covers the assignments before the
            // call.
            try
            {
                // set values
                ReqID = reqID;
                IsPIReq = isPIReq;
                // Initial value only; the loader works out ClientID from the session again before
                // every request.
                ClientID = App.UserSession.CurrentUserInfo.ClientID;

                // get data
                GetRequisitionWorkSchedule();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition work schedule.
        /// </summary>
        public void GetRequisitionWorkSchedule(Action<RequisitionWorkScheduleResponse> callback = null)
        {
            try
            {
                // Busy calls return without sending a request and without invoking the callback.
                if (IsBusy)
                    return;
                IsBusy = true;

                // Vendor users are queried under the client from the vendor contacts; all others
                // use the client from the current user info.
                if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor)
                    ClientID = App.UserSession.VendorContatcs.ClientID;
                else
                    ClientID = App.UserSession.CurrentUserInfo.ClientID;

                // IsPIReq is forwarded so that the host service can tell PI requisitions apart
                // from the others.
                var request = new RequisitionWorkScheduleRequest
                {
                    ReqID = ReqID,
                    ClientID = ClientID,
                    LoggedonUser = App.UserSession.LoggedonUser,
                    IsPIReq = IsPIReq
                };

                ServiceCaller.CallHostService<RequisitionWorkScheduleRequest, RequisitionWorkScheduleResponse>(
                    request, "GetRequisitionWorkScheduleRequest", response =>
                                                         {
                                                             try
                                                             {
                                                                 if (response.ResultSuccess)
                                                                 {
                                                                     // On success the whole response replaces the bound
                                                                     // schedule; on failure the old one stays and the
                                                                     // message is shown.
                                                                     RequisitionWorkSchedule = response;
                                                                 }
                                                                 else
                                                                     DialogService.ShowMessage(response, "");
                                                             }
                                                             catch (Exception ex)
                                                             {
                                                                 LoggerService.LogException(ex);
                                                             }
                                                             finally
                                                             {
                                                                 // Cleared in finally so that an error while storing
                                                                 // the response does not block later loads.
                                                                 IsBusy = false;
                                                             }
                                                             // Invoked after IsBusy is cleared, and alike on
                                                             // success, on failure and after a logged exception,
                                                             // so callers check ResultSuccess themselves.
                                                             callback?.Invoke(response);
                                                         });
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown while reading the session or sending the request.
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
