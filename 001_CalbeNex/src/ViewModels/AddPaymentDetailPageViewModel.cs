using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Add Payment Detail Page View Model.
    /// </summary>
    public class AddPaymentDetailPageViewModel : BaseViewModel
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


    }
}
