/*
 * Empty view model for the additional-verification page, relying only on base behavior.
 */
namespace CalbeNex.ViewModels
{
    public class MFAAdditionalVerificationPageViewModel : BaseViewModel
    {
        public MFAAdditionalVerificationPageViewModel()
        {
        }
    }
}
