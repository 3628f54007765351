/*
 * Detail view model that adds nothing to its base; its constructor is empty.
 */
namespace CalbeNex.ViewModels
{
    public class CommonBaseDetailContentViewPageViewModel : BaseDetailViewModel
    {
        #region Constructors

        public CommonBaseDetailContentViewPageViewModel()
        {
        }

        #endregion
    }
}
