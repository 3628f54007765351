/*
 * Fetches the requirements of one open requisition in a single request and exposes the whole
 * response for binding. The constructor stores the requisition id and the parent detail view
 * model, then calls LoadDetail. LoadDetail sends a ViewOpenRequisitionRequirementRequest, and in
 * the service callback it stores a successful response or shows the failure message. While the
 * request runs, this view model's IsBusy is copied to the parent so both show the same busy state.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;


namespace CalbeNex.ViewModels
{
    public class ViewOpenRequisitionRequirementsPageViewModel : BaseDetailViewModel
    {
        /// <summary>
        /// The requisition id sent as requisitionID in the request.
        /// </summary>
        private int reqId;
        #region Constructor

        public ViewOpenRequisitionRequirementsPageViewModel(int reqID, ViewOpenRequisitionDetailPageViewModel viewOpenRequisitionDetailPageView)
        {
            try
            {
                reqId = reqID;
                // The parent must be assigned before LoadDetail runs, because LoadDetail writes
                // the parent's IsBusy.
                viewOpenRequisitionDetailPageViewModel = viewOpenRequisitionDetailPageView;
                LoadDetail();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, showDialogAlert: true);
            }
        }

        #endregion

        #region Private Properties

        private ViewOpenRequisitionRequirementResponse _requsitionReqsuiremetnResponse;
        /// <summary>
        /// Parent view model whose IsBusy mirrors this one's during a load.
        /// </summary>
        private ViewOpenRequisitionDetailPageViewModel viewOpenRequisitionDetailPageViewModel;

        #endregion

        #region Public Properties

        public ViewOpenRequisitionRequirementResponse RequsitionReqsuiremetnResponse
        {
            // Until the first successful response, bindings read an empty response object rather
            // than null.
            get => _requsitionReqsuiremetnResponse ?? (_requsitionReqsuiremetnResponse = new ViewOpenRequisitionRequirementResponse());
            set => SetProperty(ref _requsitionReqsuiremetnResponse, value);
        }

        #endregion
        #region Private Member
        /// <summary>
        /// Returns at once if a load is already running. Otherwise it marks both view models busy
        /// and sends the request with the signed-in user's ClientID.
        /// </summary>
        private void LoadDetail()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            viewOpenRequisitionDetailPageViewModel.IsBusy = IsBusy;
            ViewOpenRequisitionRequirementRequest requsitionReqsuiremetnRequest = new ViewOpenRequisitionRequirementRequest();
            requsitionReqsuiremetnRequest.requisitionID = reqId;
            requsitionReqsuiremetnRequest.ClientID = App.UserSession.CurrentUserInfo.ClientID;
            requsitionReqsuiremetnRequest.LoggedonUser = App.UserSession.LoggedonUser;

            ServiceCaller.CallHostService<ViewOpenRequisitionRequirementRequest, ViewOpenRequisitionRequirementResponse>(
                requsitionReqsuiremetnRequest,
                    "GetRequisitionRequirementsForSupplierRequest",
                    response =>
                    {
                        try
                        {
                            if (response.ResultSuccess)
                            {
                                // The response replaces the previous one as a whole object.
                                RequsitionReqsuiremetnResponse = response;
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex, showDialogAlert: true);
                        }
                        finally
                        {
                            // Both flags are cleared together in finally, so the parent's busy
                            // state ends even if handling the response throws.
                            IsBusy = false;
                            viewOpenRequisitionDetailPageViewModel.IsBusy = IsBusy;
                        }
                    });


        }
        #endregion


    }
}
