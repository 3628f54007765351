using System;
using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Add Payment Detail Page View Model.
    /// </summary>
    public class AddPaymentDetailPageViewModel : BaseDetailViewModel
    {
        #region Private Member

        private int commonSelection;
        /// <summary>
        /// Typed to the payment information page view model, next to the deposit and background
        /// info models.
        /// </summary>
        private PaymentInformationPageViewModel paymentInformationPageView;
        private DirectDeposit directDeposit;
        private BackgroundInfoResponse backgroundInfoResponse;

        #endregion Private Member

        #region Constructor

        /// <summary>
        /// Opened from a direct deposit row of the payment information step; the entries start
        /// with that record's bank details.
        /// </summary>
        public AddPaymentDetailPageViewModel(PaymentInformationPageViewModel paymentInformationPageViewModel, DirectDeposit deposit)
        {
            try
            {
                paymentInformationPageView = paymentInformationPageViewModel;
                directDeposit = deposit;
                DetailPageHeader = paymentInformationPageView.PaymentInfoDetails.EnrollmentTemplateInfo?.EnrollmentPanelInfoList?.FirstOrDefault()?.Caption;
                DynamicGridContent.Children.Add(new Entry { Text = deposit.BankName, AutomationId = "PaymentDetailBankNameEntry" });
                DynamicGridContent.Children.Add(new Entry { Text = deposit.RoutingNum, AutomationId = "PaymentDetailRoutingNumEntry" });
                DynamicGridContent.Children.Add(new Entry { Text = deposit.AcctNum, AutomationId = "PaymentDetailAcctNumEntry" });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                FooterButtonsContent.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(.50, GridUnitType.Star) });
                Button cancelButton = new Button() { Style = (Style)Application.Current.Resources["formPage_button"], AutomationId = "PaymentDetailCancelButton", Text = CultureUtility.GetResxNameByValue("Cancel"), Command = new Command(() => AppNavigationService.GoBack()) };
                Button saveButton = new Button() { Style = (Style)Application.Current.Resources["formPage_buttonPrimary"], AutomationId = "PaymentDetailSaveButton", Text = CultureUtility.GetResxNameByValue("Btn_Save"), Command = new Command(ExecuteSaveCommand), IsEnabled = PaymentdistTypeDropdownListIsEnabled };
                Grid.SetColumn(saveButton, 1);
                FooterButtonsContent.Children.Add(cancelButton);
                FooterButtonsContent.Children.Add(saveButton);
                IsFooterButtonsVisible = true;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

        #region Properties

        public string PaymentDistributionTypeLabelCaption => paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.PaymentDistributionTypeID?.Caption;

        public string PaymentDistTypeIDCaption => paymentInformationPageView.PaymentInfoDetails.PaymentInfo?.PaymentDistributionTypes?.FirstOrDefault(x => x.Value == directDeposit.PaymentDistributionTypeID?.ToString())?.Text ?? directDeposit.PaymentDistributionTypeDesc;

        public bool PaymentdistTypeDropdownListIsEnabled => paymentInformationPageView.EnableEditMode;

        /// <summary>The bank name, routing and account number entries of the record.</summary>
        public StackLayout DynamicGridContent { get; } = new StackLayout();

        public Grid FooterButtonsContent { get; } = new Grid();

        #endregion

        #region Methods

        /// <summary>
        /// Keeps the entered bank details in the record; they are sent with the payment
        /// information when the step is saved.
        /// </summary>
        private void ExecuteSaveCommand()
        {
            try
            {
                var entries = DynamicGridContent.Children.OfType<Entry>().ToList();
                directDeposit.BankName = entries[0].Text;
                directDeposit.RoutingNum = entries[1].Text;
                directDeposit.AcctNum = entries[2].Text;
                paymentInformationPageView.LoadPaymentInfoGrids();
                AppNavigationService.GoBack();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #endregion

    }
}
