/*
 * Declares a view model adding no members beyond its BaseViewModel base.
 */
namespace CalbeNex.ViewModels
{
    public class ApproveManagersPageViewModel : BaseViewModel
    {
        public ApproveManagersPageViewModel()
        {
        }
    }
}
