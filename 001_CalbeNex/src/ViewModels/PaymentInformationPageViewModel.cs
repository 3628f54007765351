namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Payment Information Page View Model (PaymentInformationPage); held by the add payment
    /// detail view model.
    /// </summary>
    public class PaymentInformationPageViewModel : BaseViewModel
    {
    }
}
