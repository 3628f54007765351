/*
 * Declares a view model that adds nothing of its own to BaseViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class MFASMSEnrollmentCodePageViewModel : BaseViewModel
    {
        public MFASMSEnrollmentCodePageViewModel()
        {
        }
    }
}
