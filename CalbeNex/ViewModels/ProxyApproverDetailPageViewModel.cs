/*
 * Empty detail-page view model for one proxy approver, relying entirely on BaseDetailViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class ProxyApproverDetailPageViewModel : BaseDetailViewModel
    {
        #region Constructors
        public ProxyApproverDetailPageViewModel()
        {

        }
        #endregion
    }
}
