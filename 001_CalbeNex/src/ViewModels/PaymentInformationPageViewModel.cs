using System;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Payment Information Page View Model (PaymentInformationPage); held by the add payment
    /// detail view model.
    /// </summary>
    public class PaymentInformationPageViewModel : BaseViewModel
    {
        #region Fields

        private bool _enableEditMode = true;

        #endregion

        #region Constructor

        public PaymentInformationPageViewModel(PaymentInfoResponse paymentInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                PaymentInfoDetails = paymentInfo;
                // Same rule as the other enrollment steps: only status IDs 0 and 1 stay editable.
                if (PaymentInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 0
                    && PaymentInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 1)
                {
                    EnableEditMode = false;
                }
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

        #endregion

        #region Methods

        /// <summary>
        /// The callback gets true on success or when the page is read-only, and false after a
        /// server failure message.
        /// </summary>
        public void SavePaymentInfo(Action<bool> callback)
        {
            try
            {
                if (EnableEditMode)
                {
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
                LoggerService.LogException(ex);
            }
        }

        #endregion
    }
}
