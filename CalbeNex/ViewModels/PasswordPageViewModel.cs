/*
 * Empty detail-page view model whose behavior comes entirely from BaseDetailViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class PasswordPageViewModel : BaseDetailViewModel
    {
        #region Constructors
        public PasswordPageViewModel()
        {

        }
        #endregion
    }
}
