using System;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Service Invoice Detail Page View Model (ServiceInvoiceDetailPage); opened from the view and
    /// approve service invoice lists and from an adjustment's invoice document.
    /// </summary>
    public class ServiceInvoiceDetailPageViewModel : BaseDetailViewModel
    {
        #region Constructor

        /// <summary>
        /// From the approve list the approval row is passed; from the view list or an adjustment
        /// the invoice activity row is passed instead.
        /// </summary>
        public ServiceInvoiceDetailPageViewModel(string serviceInvoiceID, string primaryManager, bool isFromApproval, ServiceInvoice approveServiceInvoice = null, ServiceInvoiceActivityRes serviceInvoiceActivity = null)
        {
            try
            {
                ServiceInvoiceID = serviceInvoiceID;
                PrimaryManager = primaryManager;
                IsFromApproval = isFromApproval;
                ApproveServiceInvoice = approveServiceInvoice;
                ServiceInvoiceActivity = serviceInvoiceActivity;
                DetailPageHeader = CultureUtility.GetResxNameByValue("Service_Invoice");
                PrimaryCaption = CultureUtility.GetResxNameByValue("Details");
                SecondaryCaption = CultureUtility.GetResxNameByValue("Attachments");
                // The secondary tab shows the invoice's attachments.
                PrimaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = false;
                }, _ => !IsBusy);
                SecondaryTabCommand = new Command((obj) =>
                {
                    SecondaryClicked = true;
                    DetailContentView = AppNavigationService.GetContentView(new ServiceInvoiceAttachementsPageViewModel(Convert.ToInt32(ServiceInvoiceID)));
                }, _ => !IsBusy);
                LoadServiceInvoiceDetails();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        public string ServiceInvoiceID { get; set; }

        public string PrimaryManager { get; set; }

        public bool IsFromApproval { get; set; }

        public ServiceInvoice ApproveServiceInvoice { get; set; }

        public ServiceInvoiceActivityRes ServiceInvoiceActivity { get; set; }

        public ServiceInvoiceDetailsResponse ServiceInvoiceDetails { get; set; }

        public ICommand PrimaryTabCommand { get; set; }

        public ICommand SecondaryTabCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the invoice's details; the client is the activity row's when one was passed, else
        /// the signed-in user's.
        /// </summary>
        private void LoadServiceInvoiceDetails()
        {
            IsBusy = true;
            ServiceCaller.CallHostService<ServiceInvoiceDetailsRequest, ServiceInvoiceDetailsResponse>(
                new ServiceInvoiceDetailsRequest
                {
                    LoggedonUser = App.UserSession.LoggedonUser,
                    ServiceInvoiceID = Convert.ToInt32(ServiceInvoiceID),
                    ClientID = ServiceInvoiceActivity != null && ServiceInvoiceActivity.ClientID > 0 ? ServiceInvoiceActivity.ClientID : App.UserSession.CurrentUserInfo.ClientID
                },
                "GetServiceInvoiceDetailsRequest",
                (response) =>
                {
                    try
                    {
                        if (response.ResultSuccess)
                        {
                            ServiceInvoiceDetails = response;
                        }
                        else
                        {
                            DialogService.ShowMessage(response);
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

        #endregion
    }
}
