/*
 * Loads the price details of one requisition as soon as the view model is built and exposes the
 * host's reply for binding. The constructor stores the id and sends a host service request with
 * that id, the session's client id and the logged-on user. The callback either publishes a
 * successful response through the bound property or shows the reply as a message. IsBusy blocks
 * overlapping requests and is cleared in the callback's finally block.
 */
using System;
using Xamarin.Forms;

using CalbeNex.Models;

namespace CalbeNex.ViewModels
{
    public class OpenRequisitionPricePageViewModel : BaseDetailViewModel
    {
        private int reqID { set; get; }
        public OpenRequisitionPricePageViewModel(int reqId)
        {
            // An error while building or sending the request is logged, so construction still
            // completes and the page shows the empty default response.
            try
            {
                this.reqID = reqId;
                GetRequisitionPriceDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private GetRequisitionPriceForSupplierResponse _viewOpenRequisitionNeedMorePricingResponse;
        public GetRequisitionPriceForSupplierResponse ViewOpenRequisitionNeedMorePricingResponse
        {
            // Creates an empty response on first read, so bindings get a non-null object before
            // the host call returns.
            get => _viewOpenRequisitionNeedMorePricingResponse ??
                (_viewOpenRequisitionNeedMorePricingResponse = new GetRequisitionPriceForSupplierResponse());
            set => SetProperty(ref _viewOpenRequisitionNeedMorePricingResponse, value);
        }

        private void GetRequisitionPriceDetails()
        {

            if (IsBusy)
                return;/* Skipped duplicate call */
            // Set before the request is sent; only the callback's finally block sets it back to
            // false.
            IsBusy = true;

            var request = new GetRequisitionPriceForSupplierRequest
            {
                RequisitionID = reqID,
                ClientID = App.UserSession.CurrentUserInfo.ClientID,
                LoggedonUser= App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<GetRequisitionPriceForSupplierRequest, GetRequisitionPriceForSupplierResponse>(request,"GetRequisitionPriceForSupplierRequest", (response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Assigning through the setter raises change notification, which lets the
                        // page redraw with the loaded prices.
                        ViewOpenRequisitionNeedMorePricingResponse = response;

                    }
                    else
                    {
                        DialogService.ShowMessage(response, "");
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


    }
}
