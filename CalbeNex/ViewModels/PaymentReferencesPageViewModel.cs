/*
 * Shows the payment references for one supplier payment and opens its attachment. The constructor
 * stores the payment, sets the title and icons, and calls LoadSupplierPaymentReferences. That
 * method asks the host for the references by the payment's CheckID and fills
 * SupplierPaymentReferences, RecordCount and the no-records flag. NavigateToDetailCommand requests
 * the attachment for the same CheckID, saves it under a validated file name and opens it in an
 * attachment page. Both requests check and set the shared IsBusy flag, so a call made while the
 * other is in flight returns at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class PaymentReferencesPageViewModel : BaseListViewModel
    {
        #region Properties

        /// <summary>
        /// This is the payment passed to the constructor, and its CheckID keys both host requests.
        /// </summary>
        SupplierPayment SupplierPaymentHistoryItem;
        private List<SupplierPaymentReference> _supplierPaymentReferences;
        private SupplierPaymentReference _selectedSupplierPaymentReference;
        private ICommand _navigateToDetailCommand;

        public List<SupplierPaymentReference> SupplierPaymentReferences
        {
            // Reads return an empty list until the references are assigned, and again after a null
            // has been set.
            get { return _supplierPaymentReferences ?? (_supplierPaymentReferences = new List<SupplierPaymentReference>()); }
            set { SetProperty(ref _supplierPaymentReferences, value); }
        }

        public SupplierPaymentReference SelectedSupplierPaymentReference
        {
            get => _selectedSupplierPaymentReference;
            set { SetProperty(ref _selectedSupplierPaymentReference, value); }
        }

        #endregion Properties

        #region commands

        public ICommand NavigateToDetailCommand
        {
            get
            {
                // The command takes no parameter and has no can-execute test, because
                // NavigateToDetailPage does its own IsBusy check. It does not use
                // SelectedSupplierPaymentReference.
                return _navigateToDetailCommand ?? (_navigateToDetailCommand = new Command(() =>
                {
                    try
                    {
                        NavigateToDetailPage();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex, true);
                    }
                }));
            }
            set { _navigateToDetailCommand = value; }
        }

        #endregion Commands

        #region Constructor

        public PaymentReferencesPageViewModel(SupplierPayment supplierPayment)
        {
            try
            {
                IsMoreInfoPopupVisible = false;
                TitleName = CultureUtility.GetResxNameByValue("Payment_Ref_Number");
                SupplierPaymentHistoryItem = supplierPayment;
                LoadSupplierPaymentReferences();
                IsVisibleGoBackIcon = true;
                IsVisibleSearchIcon = false;
            }
            catch (Exception ex)
            {
                // Any exception during setup, including one from starting the load, is logged, and
                // the view model is still created.
                LoggerService.LogException(ex, true);
            }

        }

        #endregion Constructor

        #region Private Methods

        private void NavigateToDetailPage()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;


            var args = new SupplierPaymentAttachmentRequest
            {
                CheckID = SupplierPaymentHistoryItem.CheckID,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SupplierPaymentAttachmentRequest, SupplierPaymentAttachmentResponse>(args, "GetSupplierPaymentAttachmentRequest", (response) =>
            {
                try
                {


                    FileHelper fileHelper = new FileHelper();



                    if (response.ResultSuccess)
                    {
                        // The host's file name goes through FileNameValidator once, and the same
                        // result is used both to save the file and to open the attachment page.
                        var fileName = FileNameValidator.GetValidFileName(response.FileName);



                        // The attachment page opens only when SaveFiles returns true; otherwise
                        // nothing is shown.
                        if (fileHelper.SaveFiles(fileName, response.PDFResponseStream))
                        {
                            AppNavigationService.NavigateTo(new AttachmentPageViewModel(fileName, "Payment"));
                        }

                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);

                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void LoadSupplierPaymentReferences()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var paymentReferencesRequest = new SupplierPaymentReferencesRequest
            {
                CheckID = SupplierPaymentHistoryItem.CheckID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<SupplierPaymentReferencesRequest, SupplierPaymentReferencesResponse>(paymentReferencesRequest, "GetSupplierPaymentReferencesRequest", (r) =>
            {
                try
                {
                    // RecordCount and the no-records flag are set before ResultSuccess is checked,
                    // so a failed response still updates them. A count of 0 shows the empty state.
                    RecordCount = r.RecordCount;
                    IsVisibleNoRecords = RecordCount == 0;
                    if (r.ResultSuccess)
                    {
                        SupplierPaymentReferences = r.SupplierPaymentReferences;
                    }
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex, true);
                }
                finally
                {
                    // IsBusy is cleared in finally so the attachment command can run once the load
                    // finishes or fails.
                    IsBusy = false;
                }
            });
        }

        #endregion

    }
}
