using System;
using CalbeNex.Models;


namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Requisition price page view model.
    /// </summary>
    public class RequisitionPricePageViewModel : BaseDetailViewModel
    {
        #region Variables

        private RequisitionPriceResponse _requisitionPrice;

        #endregion

        #region Getters/Setters

        /// <summary>
        /// Gets or sets the ireq I.
        /// </summary>
        /// <value>The ireq I.</value>
        public int ReqID { get; set; }

        /// <summary>
        /// Gets or sets the requisition price detail.
        /// </summary>
        /// <value>The requisition price detail.</value>
        public RequisitionPriceResponse RequisitionPriceDetail
        {
            // Created on first read, so bindings get an empty response instead of null until data
            // arrives.
            get { return _requisitionPrice ?? (_requisitionPrice = new RequisitionPriceResponse()); }
            set { SetProperty(ref _requisitionPrice, value); }
        }

        /// <summary>
        /// Gets or sets the record count.
        /// </summary>
        /// <value>The record count.</value>
        public int RecordCount { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CalbeNex.ViewModels.RequisitionPricePageViewModel"/> class.
        /// </summary>
        /// <param name="reqID">Req I.</param>
        public RequisitionPricePageViewModel(int reqID)
        {
            // The load is only started here; price details fill in later when the callback sets
            // RequisitionPriceDetail.
            try
            {
                // set values
                ReqID = reqID;

                // get data
                GetRequisitionPriceDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the requisition price details.
        /// </summary>
        void GetRequisitionPriceDetails()
        {
            if (IsBusy)
                return;
            // Set before the call and cleared only in the callback's finally, so the busy state
            // lasts the whole round trip.
            IsBusy = true;
            var request = new RequisitionPriceRequest
            {
                RequisitionID = ReqID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<RequisitionPriceRequest, RequisitionPriceResponse>(
                request, "GetRequisitionPriceRequest", response =>
                                                     {
                                                         try
                                                         {
                                                             if (response.ResultSuccess)
                                                             {
                                                                 // Replaces the whole response through the setter, so
                                                                 // every binding to its fields updates at once.
                                                                 RequisitionPriceDetail = response;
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
                                                     });
        }
        #endregion
    }
}
