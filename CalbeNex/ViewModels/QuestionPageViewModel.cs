/*
 * Empty detail-page view model whose behavior comes entirely from BaseDetailViewModel.
 */
namespace CalbeNex.ViewModels
{
    public class QuestionPageViewModel : BaseDetailViewModel
    {
        #region Constructors
        public QuestionPageViewModel()
        {

        }
        #endregion
    }
}
