/*
 * Shows one enrollment step's payment details as two code-built StackLayouts of labels, and saves
 * the payment info back to the host service. The constructor keeps the response and the owning
 * enrollment page view model, turns editing off for any enrollment status other than 0 or 1, then
 * builds the sections. Each direct deposit row opens an AddPaymentDetailPageViewModel given this
 * view model and that record. SavePaymentInfo uses the enrollment page's IsBusy as the shared busy
 * flag while its request runs.
 */
using System;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Payment Information Page View Model (PaymentInformationPage); held by the add payment
    /// detail view model.
    /// </summary>
    public class PaymentInformationPageViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Editing starts on; the constructor can only switch it off.
        /// </summary>
        private bool _enableEditMode = true;

        #endregion

        #region Constructor

        public PaymentInformationPageViewModel(PaymentInfoResponse paymentInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            // A null paymentInfo or EnrollmentTemplateInfo throws in the status check and is
            // logged here, so the view model is still built, with both sections left empty.
            try
            {
                // Assigned first because SavePaymentInfo sets and clears IsBusy on this object.
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                PaymentInfoDetails = paymentInfo;
                // Same rule as the other enrollment steps: only status IDs 0 and 1 stay editable.
                if (PaymentInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 0
                    && PaymentInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 1)
                {
                    // For example, status 2 makes the step read-only, and SavePaymentInfo then
                    // reports success without sending anything.
                    EnableEditMode = false;
                }
                LoadPaymentInfoGrids();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        public PaymentInfoResponse PaymentInfoDetails { get; set; }

        public bool EnableEditMode
        {
            get { return _enableEditMode; }
            set { SetProperty(ref _enableEditMode, value); }
        }

        /// <summary>The payment type and distribution (PaymentInformationPage's first section).</summary>
        public StackLayout CommonGrid { get; } = new StackLayout();

        /// <summary>The bank accounts of the direct deposit (PaymentInformationPage's second section).</summary>
        public StackLayout PaymentInfoGrid { get; } = new StackLayout();

        #endregion

        #region Methods

        /// <summary>
        /// Fills the two sections from the response: the selected payment type and distribution,
        /// then one row a direct deposit record (bank, account type, account, remainder).
        /// Also refills them after a record is edited on AddPaymentDetailPage (a tap on a row opens it).
        /// </summary>
        public void LoadPaymentInfoGrids()
        {
            // A null response or PaymentInfo returns before clearing, so any rows already shown
            // stay as they were.
            var paymentInfo = PaymentInfoDetails?.PaymentInfo;
            if (paymentInfo == null)
            {
                return;
            }
            // Clearing first lets this method be called again without duplicating labels.
            CommonGrid.Children.Clear();
            PaymentInfoGrid.Children.Clear();
            CommonGrid.Children.Add(new Label { Text = PaymentInfoDetails.EnrollmentTemplateInfo?.EnrollmentPanelInfoList?.FirstOrDefault()?.Caption, AutomationId = "PaymentInfoCaptionLabel" });
            // The label joins the field caption with the Text of the option whose Value equals the
            // saved FieldValue; if no option matches, nothing follows the ": ".
            CommonGrid.Children.Add(new Label { Text = paymentInfo.PaymentTypeID?.Caption + ": " + paymentInfo.PaymentTypes?.FirstOrDefault(x => x.Value == paymentInfo.PaymentTypeID?.FieldValue)?.Text, AutomationId = "PaymentInfoPaymentTypeLabel" });
            CommonGrid.Children.Add(new Label { Text = paymentInfo.PaymentDistributionTypeID?.Caption + ": " + paymentInfo.PaymentDistributionTypes?.FirstOrDefault(x => x.Value == paymentInfo.PaymentDistributionTypeID?.FieldValue)?.Text, AutomationId = "PaymentInfoDistributionTypeLabel" });
            // A null record list yields no rows rather than an exception.
            foreach (var deposit in paymentInfo.DirectDepositRecords ?? new System.Collections.Generic.List<DirectDeposit>())
            {
                // string.Join treats null parts as empty, so a missing account number still keeps
                // its separators, as in "Bank | Checking |  | Remainder".
                var row = new Label
                {
                    Text = string.Join(" | ", deposit.BankName, deposit.BankAcctTypeDesc, deposit.AcctNum, deposit.PaymentDistributionTypeDesc),
                    AutomationId = "PaymentInfoDirectDepositLabel"
                };
                // Each row's command captures its own deposit, so a tap opens the record of that
                // row.
                row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => AppNavigationService.NavigateTo(new AddPaymentDetailPageViewModel(this, deposit))) });
                PaymentInfoGrid.Children.Add(row);
            }
        }

        /// <summary>
        /// The callback gets true on success or when the page is read-only, and false after a
        /// server failure message.
        /// </summary>
        public void SavePaymentInfo(Action<bool> callback)
        {
            try
            {
                // In read-only mode no request is made and the callback gets true at once.
                if (EnableEditMode)
                {
                    // Busy is set here and cleared only in the response handler's finally, so it
                    // spans the whole round trip.
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    SavePaymentInfoRequest request = new SavePaymentInfoRequest()
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        PaymentInfo = PaymentInfoDetails.PaymentInfo,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<SavePaymentInfoRequest, SavePaymentInfoResponse>(
                        request, "SavePaymentInfoRequest", (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    callback.Invoke(true);
                                }
                                else
                                {
                                    DialogService.ShowMessage(response);
                                    callback.Invoke(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                // If the callback itself throws, the exception is logged and busy
                                // is still cleared below.
                                LoggerService.LogException(ex);
                            }
                            finally
                            {
                                BaseEnrollmentPageViewModel.IsBusy = false;
                            }
                        });
                }
                else
                {
                    callback.Invoke(true);
                }
            }
            catch (Exception ex)
            {
                // An exception thrown before the request is sent is logged here and the callback
                // is never invoked, so the caller receives no result.
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
