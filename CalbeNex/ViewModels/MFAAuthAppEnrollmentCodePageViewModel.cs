/*
 * Empty view model for the authenticator enrollment-code page, using only base behavior.
 */
namespace CalbeNex.ViewModels
{
    public class MFAAuthAppEnrollmentCodePageViewModel : BaseViewModel
    {
        public MFAAuthAppEnrollmentCodePageViewModel()
        {
        }
    }
}
