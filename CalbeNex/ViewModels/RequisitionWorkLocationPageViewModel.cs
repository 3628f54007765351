/*
 * Loads the work location for a requisition from one of two host service operations, chosen by
 * reqType. reqType 1 sends a RequisitionWorkLocationRequest and stores the result in
 * RequisitionWorkLocation. Any other value sends a GetSOWWorkLocationRequest and stores the result
 * in SOWWorkLocation. Vendor users are queried under the client from the vendor contacts. The
 * loader is public, so callers can reload and receive the raw response through an optional
 * callback, but only on the reqType 1 path. IsBusy keeps a single request pending.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Requisition work location page view model.
    /// </summary>
    public class RequisitionWorkLocationPageViewModel : BaseDetailViewModel
    {
        #region Variables
        private int _clientID;
        private int _reqID;
        private RequisitionWorkLocationResponse _requisitionWorkLocation;
        /// <summary>
        /// Filled only when the loader runs with a reqType other than 1.
        /// </summary>
        private SOWWorkLocationResponse _sOWWorkLocation;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Gets or sets the client I.
        /// </summary>
        /// <value>The client I.</value>
        public int ClientID
        {
            get { return _clientID; }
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
        /// Gets or sets the requisition work location.
        /// </summary>
        /// <value>The requisition work location.</value>
        public RequisitionWorkLocationResponse RequisitionWorkLocation
        {
            // Returns an empty response until a load succeeds, so this property is never null for
            // bindings, whichever path ran.
            get { return _requisitionWorkLocation ?? (_requisitionWorkLocation = new RequisitionWorkLocationResponse()); }
            set { SetProperty(ref _requisitionWorkLocation, value); }
        }

        /// <summary>
        /// Gets or sets the SOW work location.
        /// </summary>
        /// <value>The SOW work location.</value>
        public SOWWorkLocationResponse SOWWorkLocation
        {
            // Likewise created empty on first read; it stays empty when only the reqType 1 path
            // has run.
            get { return _sOWWorkLocation ?? (_sOWWorkLocation = new SOWWorkLocationResponse()); }
            set { SetProperty(ref _sOWWorkLocation, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="T:CalbeNex.ViewModels.RequisitionWorkLocationPageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req I.</param>
        /// <param name="reqType">Req type.</param>
        public RequisitionWorkLocationPageViewModel(int reqID, int reqType = 1)
        {
            // The loader catches its own exceptions; this catch covers the assignments before the
            // call.
            try
            {
                // set values
                ReqID = reqID;
                // This default is replaced inside the load for reqType 1; the other reqType
                // path replaces it only for user type 10.
                ClientID = App.UserSession.CurrentUserInfo.ClientID;

                // get data
                GetRequisitionWorkLocation(reqType);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition work location.
        /// </summary>
        public void GetRequisitionWorkLocation(int reqType, Action<RequisitionWorkLocationResponse> callback = null)
        {
            try
            {
                // A call while busy returns at once and never invokes the callback.
                if (IsBusy)
                    return;
                IsBusy = true;

                // reqType 1 selects the requisition work location operation; every other value
                // selects the SOW work location operation.
                if (reqType == 1)
                {
                    // Vendor users are queried under the client from the vendor contacts rather
                    // than under their own client.
                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor)
                        ClientID = App.UserSession.VendorContatcs.ClientID;
                    else
                        ClientID = App.UserSession.CurrentUserInfo.ClientID;

                    var request = new RequisitionWorkLocationRequest
                    {
                        ReqID = ReqID,
                        ClientID = ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<RequisitionWorkLocationRequest, RequisitionWorkLocationResponse>(
                        request, "GetWorkLocationRequest", response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // On success the bound response is replaced as a whole; a
                                    // failed result leaves the previous one in place and shows the
                                    // message.
                                    RequisitionWorkLocation = response;
                                }
                                else DialogService.ShowMessage(response, "");
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                IsBusy = false;
                            }
                            // Runs after the finally block, so IsBusy is already false and the
                            // caller can reload from inside the callback. It also runs after a
                            // failed result or a logged exception, so the caller checks
                            // ResultSuccess itself.
                            callback?.Invoke(response);
                        });
                }
                else
                {
                    // Only vendors override ClientID here; other users keep the value it already
                    // holds, which the constructor took from the current user info.
                    if (App.UserSession.CurrentUserInfo.UserTypeID == (int)Common.Enums.UserType.Vendor)
                        ClientID = App.UserSession.VendorContatcs.ClientID;

                    // This request names the ID field RequisitionID rather than ReqID.
                    var request = new GetSOWWorkLocationRequest
                    {
                        RequisitionID = ReqID,
                        ClientID = ClientID,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };

                    ServiceCaller.CallHostService<GetSOWWorkLocationRequest, SOWWorkLocationResponse>(
                        request, "GetSOWWorkLocationRequest", response =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // No callback is invoked on this path, on success or failure.
                                    SOWWorkLocation = response;
                                }
                                else DialogService.ShowMessage(response, "");
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                // Cleared in finally so that an exception while storing the
                                // response does not leave the loader blocked.
                                IsBusy = false;
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions thrown while building or sending either request.
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
