/*
 * Empty detail-page view model whose behavior comes entirely from BaseDetailViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class MFAResetPageViewModel : BaseDetailViewModel
    {
        #region Constructors
        public MFAResetPageViewModel()
        {

        }
        #endregion
    }
}
