/*
 * Shows the approval steps of one service invoice. The constructor stores the invoice, maps its
 * final-invoice flag to a localized label, and then starts the loader. The loader sends a single
 * filter request, and its asynchronous callback fills the bindable step list. IsBusy is shared
 * state: it is raised before the request and lowered in the callback's finally block, whatever the
 * outcome.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    public class ServicesInvoiceApprovalStepPageViewModel : BaseListViewModel
    {



        /// <summary>
        /// Source of the request keys: ServiceInvoiceID identifies the invoice and DivisionID is
        /// sent as ClientID.
        /// </summary>
        ServiceInvoice serviceInvoice;

        #region Bindable Variables

        /// <summary>
        /// Localized text for the final flag, set once during construction.
        /// </summary>
        private string _isFinalInvoice;
        public string IsFinalInvoice
        {
            get => _isFinalInvoice;
            set => SetProperty(ref _isFinalInvoice, value);
        }

        private ObservableCollection<ApprovalStepDetails> _approvalStepList;
        public ObservableCollection<ApprovalStepDetails> ApprovalStepList
        {
            // Lazily created, so the list binding has an empty collection before any response
            // arrives.
            get => _approvalStepList ?? (_approvalStepList = new ObservableCollection<ApprovalStepDetails>());
            set => SetProperty(ref _approvalStepList, value);

        }
        #endregion
        #region Constructor

        public ServicesInvoiceApprovalStepPageViewModel(ServiceInvoice selecteditem)
        {

            try
            {
                serviceInvoice = selecteditem;
                // Only the exact strings "Yes" and "No" match; null, other casing or any other
                // value gives the N_A resource text.
                if (serviceInvoice.IsFinalInvoice == "Yes")
                {
                    IsFinalInvoice = CultureUtility.GetResxNameByValue("Yes", false);
                }
                else if (serviceInvoice.IsFinalInvoice == "No")
                {
                    IsFinalInvoice = CultureUtility.GetResxNameByValue("No", false);
                }
                else
                {
                    IsFinalInvoice = CultureUtility.GetResxNameByValue("N_A", false);
                }
                LoadApprovalStepList();
            }
            catch (System.Exception ex)
            {
                // If selecteditem is null, reading IsFinalInvoice throws, LoadApprovalStepList
                // never runs, and the failure is only logged.
                LoggerService.LogException(ex, true);
            }


        }
        #endregion

        #region private Methods

        void LoadApprovalStepList()
        {
            // Prevents overlapping requests; the flag stays set until the callback's finally block
            // clears it.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Asks for the first 100 steps only (offset 0, page size 100), and no further page is
            // requested here.
            FilterApprovalStepsRequest request = new FilterApprovalStepsRequest()
            {
                ObjectPKID = serviceInvoice.ServiceInvoiceID,
                ObjectID = 44,
                ClientID = serviceInvoice.DivisionID,
                OffSet = 0,
                PageSize = 100,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<FilterApprovalStepsRequest, FilterApprovalStepsResponse>(request, "FilterApprovalStepsRequest", res =>
             {
                 try
                 {
                     if (res.ResultSuccess)
                     {
                         // Null steps give a count of zero. The list is replaced only when steps
                         // exist, so an empty success keeps the earlier list.
                         RecordCount = res.ApprovalSteps?.Count ?? 0;
                         if (res.ApprovalSteps != null && res.ApprovalSteps.Any())
                         {
                             ApprovalStepList = res.ApprovalSteps.ToObservableCollection();
                         }

                     }
                     else
                     {
                         // The failure branch does not update RecordCount, so IsVisibleNoRecords
                         // below reflects its earlier value.
                         DialogService.ShowMessage(res, "");
                     }
                     IsVisibleNoRecords = (RecordCount == 0);
                 }
                 catch (System.Exception ex)
                 {
                     LoggerService.LogException(ex, true);
                 }
                 finally
                 {
                     // Always runs, so an exception in the handler still releases the busy guard.
                     IsBusy = false;
                 }
             });


        }



        #endregion


    }
}
