using System;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// View model for the tax enrollment step (TaxInfoPage); saves the loaded tax and work
    /// location details back to the server.
    /// </summary>
    public class TaxInfoPageViewModel : BaseDetailViewModel
    {
        #region Fields

        private string _pageTitle;
        private bool _enableEditMode = true;

        #endregion

        #region Constructor

        public TaxInfoPageViewModel(TaxInfoResponse taxInfo, BaseEnrollmentPageViewModel enrollmentPageViewModel)
        {
            try
            {
                BaseEnrollmentPageViewModel = enrollmentPageViewModel;
                TaxInfoDetails = taxInfo;
                // Same rule as the other enrollment steps: only status IDs 0 and 1 stay editable.
                if (TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 0
                    && TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentStatusID != 1)
                {
                    EnableEditMode = false;
                }
                PageTitle = TaxInfoDetails.EnrollmentTemplateInfo.EnrollmentPanelInfoList.FirstOrDefault()?.Caption;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        public BaseEnrollmentPageViewModel BaseEnrollmentPageViewModel { get; set; }

        public TaxInfoResponse TaxInfoDetails { get; set; }

        public string PageTitle
        {
            get { return _pageTitle; }
            set { SetProperty(ref _pageTitle, value); }
        }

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
        public void SaveTaxInfo(Action<bool> callback)
        {
            try
            {
                if (EnableEditMode)
                {
                    BaseEnrollmentPageViewModel.IsBusy = true;
                    SaveTaxInfoRequest request = new SaveTaxInfoRequest()
                    {
                        EnrollmentID = App.UserSession.CurrentUserInfo.EnrollmentID,
                        EnrollmentClientID = App.UserSession.CurrentUserInfo.EnrollmentClientID,
                        TaxInfo = TaxInfoDetails.TaxInfo,
                        WorkLocationVerificationInfo = TaxInfoDetails.WorkLocationVerificationInfo,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<SaveTaxInfoRequest, ResponseBase>(
                        request, "SaveTaxInfoRequest", (response) =>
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
