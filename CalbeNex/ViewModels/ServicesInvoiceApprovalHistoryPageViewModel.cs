/*
 * Shows the approval steps of one service invoice. The constructor stores the invoice, turns its
 * final-invoice flag into a localized label, and then calls the loader. The loader sends one
 * history request, and its asynchronous callback fills the bindable list. IsBusy links the loader
 * and its callback: it is set before the request and cleared in the callback's finally block.
 */
using System.Collections.ObjectModel;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using System.Linq;

namespace CalbeNex.ViewModels
{
    public class ServicesInvoiceApprovalHistoryPageViewModel : BaseListViewModel
    {



        /// <summary>
        /// Invoice passed to the constructor; its ServiceInvoiceID keys the history request.
        /// </summary>
        ServiceInvoice serviceInvoice;

        #region Bindable Variables
        /// <summary>
        /// Localized label for the invoice's final flag, assigned once in the constructor.
        /// </summary>
        private string _isFinalInvoice;
        public string IsFinalInvoice
        {
            get => _isFinalInvoice;
            set => SetProperty(ref _isFinalInvoice, value);
        }



        private ObservableCollection<ApprovalItem> _approvalHistoryList;
        public ObservableCollection<ApprovalItem> ApprovalHistoryList
        {
            // Created on first read, so bindings never receive null before the service answers.
            get => _approvalHistoryList ?? (_approvalHistoryList = new ObservableCollection<ApprovalItem>());
            set => SetProperty(ref _approvalHistoryList, value);

        }
        #endregion
        #region Constructor

        public ServicesInvoiceApprovalHistoryPageViewModel(ServiceInvoice selecteditem)
        {

            try
            {


                serviceInvoice = selecteditem;
                // Exact, case-sensitive comparison: null or any other text, such as "yes", falls
                // through to the N_A resource.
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

                LoadApprovalHisoryList();
            }
            catch (System.Exception ex)
            {
                // A null selecteditem throws on the first member access, before loading starts, so
                // the page stays empty and only the logged exception records it.
                LoggerService.LogException(ex, true);
            }


        }
        #endregion

        #region private Methods

        void LoadApprovalHisoryList()
        {
            // Skips a second request while one is in flight; only the callback clears the flag.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // Requests a single page at offset 0 with size 100, so only the first 100 items are
            // asked for and nothing here fetches further pages.
            ApprovalHistoryRequest request = new ApprovalHistoryRequest()
            {
                ObjectPKID = serviceInvoice.ServiceInvoiceID,
                ObjectID = 44,
                OffSet = 0,
                PageSize = 100,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<ApprovalHistoryRequest, ApprovalHistoryResponse>(request, "GetApprovalHistoryRequest", res =>
             {
                 try
                 {
                     if (res.ResultSuccess)
                     {
                         // A null item list counts as zero. A non-empty result replaces the whole
                         // list, and an empty one leaves the previous list in place.
                         RecordCount = res.ApprovalItems?.Count ?? 0;
                         if (res.ApprovalItems != null && res.ApprovalItems.Any())
                         {
                             ApprovalHistoryList = res.ApprovalItems.ToObservableCollection();
                         }

                     }
                     else
                     {
                         // On failure RecordCount is left untouched, so the no-records flag below
                         // uses whatever value it held before.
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
                     // Runs after success, failure or a thrown exception, so the busy guard does
                     // not block a later load.
                     IsBusy = false;
                 }
             });


        }



        #endregion

    }
}
