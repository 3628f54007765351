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

        /// <summary>
        /// The W-4 details the page edits; null when the server sends no W-4 section.
        /// </summary>
        private ResourceTaxInfo TaxDetail => TaxInfoDetails.TaxInformationForNonCandianEORResource?.ResourceTaxInfoDetail;

        public bool EnrollmentInProgress => TaxDetail != null;

        public bool EnrollmentNotInProgress => !EnrollmentInProgress;

        public bool ShowStateRelatedFields => TaxDetail?.HasStateTax ?? false;

        public SelectListItem SelectedMaritalStatus => Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.MaritalStatusList, TaxDetail?.MaritalStatusID);

        public SelectListItem SelectedFederalFillingStatus => Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.FederalFilingStatusList, TaxDetail?.FedFilingStatusID);

        public SelectListItem SelectedSpecialWithHoldingTaxStatusFedral => Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.SpecialWithholdingsTaxStatusFederal, TaxDetail?.FedSpecialWithholdingTaxStatusID);

        public SelectListItem SelectedStateOfResistance => TaxInfoDetails.TaxInformationForNonCandianEORResource?.StateOfResidenceList?.FirstOrDefault(s => s.Value == TaxDetail?.StateofResidence);

        public SelectListItem SelectedStateFillingStatus => Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.StateFilingStatus, TaxDetail?.StateFilingStatusID);

        public SelectListItem SpecialWithHoldingTaxStatusState => Selected(TaxInfoDetails.TaxInformationForNonCandianEORResource?.SpecialWithholdingTaxStatusState, TaxDetail?.StateSpecialWithholdingTaxStatusID);

        public bool IsMultipleJobs
        {
            get { return TaxDetail?.FedMultipleJobs ?? false; }
            set { if (TaxDetail != null) TaxDetail.FedMultipleJobs = value; }
        }

        public string FederalNumberDependents
        {
            get { return TaxDetail?.FedNumberofDependents.ToString(); }
            set { if (TaxDetail != null && int.TryParse(value, out int number)) TaxDetail.FedNumberofDependents = number; }
        }

        public string FederalNumberOtherDependents
        {
            get { return TaxDetail?.FedNumberofOtherDependents.ToString(); }
            set { if (TaxDetail != null && int.TryParse(value, out int number)) TaxDetail.FedNumberofOtherDependents = number; }
        }

        public string FederalOtherIncome
        {
            get { return TaxDetail?.FedOtherIncome.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedOtherIncome = amount; }
        }

        public string Deductions
        {
            get { return TaxDetail?.FedDeductions.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedDeductions = amount; }
        }

        public string ExtraWithOlding
        {
            get { return TaxDetail?.FedExtraWithholding.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.FedExtraWithholding = amount; }
        }

        public string WithHoldingAllowance
        {
            get { return TaxDetail?.StateWithholdingAllowances?.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.StateWithholdingAllowances = amount; }
        }

        public string AdditionalWithhoutholdingAmount
        {
            get { return TaxDetail?.StateAdditionalWitholdingAmount?.ToString(); }
            set { if (TaxDetail != null && double.TryParse(value, out double amount)) TaxDetail.StateAdditionalWitholdingAmount = amount; }
        }

        #endregion

        #region Methods

        private static SelectListItem Selected(System.Collections.Generic.IEnumerable<SelectListItem> list, int? id) =>
            list?.FirstOrDefault(s => s.Value == id?.ToString());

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
                    // The W-4 edits travel inside TaxInfo; the response carries them beside it.
                    TaxInfoDetails.TaxInfo.TaxInformationForNonCandianEORResource = TaxInfoDetails.TaxInformationForNonCandianEORResource ?? TaxInfoDetails.TaxInfo.TaxInformationForNonCandianEORResource;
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
