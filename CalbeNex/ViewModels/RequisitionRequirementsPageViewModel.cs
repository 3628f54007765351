/*
 * Fetches a requisition's description and requirements for one client from the host service and
 * exposes them as two display strings. The constructor stores the client and requisition IDs and
 * starts the single load, and IsBusy blocks a second load until the callback finishes. On success
 * the whole response is kept. Each of the two texts is then taken from its FieldValue, with the
 * localized "empty" resource put in its place when that value is null or empty.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Req requirements page view model.
    /// </summary>
    public class RequisitionRequirementsPageViewModel : BaseDetailViewModel
    {
        #region Variables
        private int _clientID;
        private int _reqID;
        private RequisitionRequirementResponse _requisitionRequirementResponse;
        private string _reqDescriptionHtml;
        private string _reqRequirementsHtml;
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Gets or sets the client I.
        /// </summary>
        /// <value>The client I.</value>
        public int ClientID
        {
            get { return _clientID; }
            // Plain assignment without SetProperty; the value is only read when the request is
            // built.
            set { _clientID = value; }
        }

        /// <summary>
        /// Gets or sets the req I.
        /// </summary>
        /// <value>The req I.</value>
        public int ReqID
        {
            get { return _reqID; }
            // Same as ClientID: stored directly and read only when the request is built.
            set { _reqID = value; }
        }

        /// <summary>
        /// Gets or sets the requisition requirement response.
        /// </summary>
        /// <value>The requisition requirement response.</value>
        public RequisitionRequirementResponse RequisitionRequirementResponse
        {
            // Returns a new empty response until the first successful load, so bindings never read
            // null.
            get { return _requisitionRequirementResponse ?? (_requisitionRequirementResponse = new RequisitionRequirementResponse()); }
            set { SetProperty(ref _requisitionRequirementResponse, value); }
        }

        /// <summary>
        /// Gets or sets the req description html.
        /// </summary>
        /// <value>The req description html.</value>
        public string ReqDescriptionHtml
        {
            // Holds the description text shown by the page; it is set only on the success path of
            // the load.
            get { return _reqDescriptionHtml; }
            set { SetProperty(ref _reqDescriptionHtml, value); }
        }

        /// <summary>
        /// Gets or sets the req requirements html.
        /// </summary>
        /// <value>The req requirements html.</value>
        public string ReqRequirementsHtml
        {
            get { return _reqRequirementsHtml; }
            set { SetProperty(ref _reqRequirementsHtml, value); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="T:CalbeNex.ViewModels.RequisitionRequirementsPageViewModel"/> class.
        /// </summary>
        /// <param name="clientID">Client I.</param>
        /// <param name="reqID">Req I.</param>
        public RequisitionRequirementsPageViewModel(int clientID, int reqID)
        {
            // An exception raised while starting the load is logged instead of being thrown from
            // the constructor.
            try
            {
                // set values
                ClientID = clientID;
                ReqID = reqID;

                // get data
                GetRequisitionRequirement();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition requirement.
        /// </summary>
        void GetRequisitionRequirement()
        {
            // A load already in progress makes this call return without sending another request.
            if (IsBusy)
                return;
            IsBusy = true;
            // Uses the ClientID passed to the constructor rather than the client from the session.
            var request = new RequisitionRequirementRequest
            {
                ReqID = ReqID,
                ClientID = ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<RequisitionRequirementRequest, RequisitionRequirementResponse>(
                request, "GetRequisitionRequirementRequest", response =>
                                                     {
                                                         try
                                                         {
                                                             if (response.ResultSuccess)
                                                             {
                                                                 // Stored first, so the two lines below read their
                                                                 // field values from the new response.
                                                                 RequisitionRequirementResponse = response;
                                                                 // A null or empty FieldValue falls back to
                                                                 // CultureUtility.GetResxNameByValue("empty"); any
                                                                 // other text, HTML included, is passed through
                                                                 // unchanged. The requirements text below follows the
                                                                 // same rule.
                                                                 ReqDescriptionHtml = string.IsNullOrEmpty(RequisitionRequirementResponse.ReqDescription.FieldValue) ? CultureUtility.GetResxNameByValue("empty") : RequisitionRequirementResponse.ReqDescription.FieldValue;
                                                                 ReqRequirementsHtml = string.IsNullOrEmpty(RequisitionRequirementResponse.ReqRequirements.FieldValue) ? CultureUtility.GetResxNameByValue("empty") : RequisitionRequirementResponse.ReqRequirements.FieldValue;
                                                             }
                                                             else DialogService.ShowMessage(response, "");
                                                         }
                                                         catch (Exception ex)
                                                         {
                                                             // An exception while reading the response, for
                                                             // example a null ReqDescription, is logged here
                                                             // instead of escaping the callback.
                                                             LoggerService.LogException(ex);
                                                         }
                                                         finally
                                                         {
                                                             // Cleared in finally so that a later load is not
                                                             // blocked after an error.
                                                             IsBusy = false;
                                                         }
                                                     });
        }
        #endregion
    }
}
