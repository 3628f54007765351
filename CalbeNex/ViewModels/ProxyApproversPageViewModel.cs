/*
 * Empty list-page view model whose behavior comes entirely from BaseListViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class ProxyApproversPageViewModel : BaseListViewModel
    {
        #region Constructors
        public ProxyApproversPageViewModel()
        {

        }
        #endregion
    }
}
