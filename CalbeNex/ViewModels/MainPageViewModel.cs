/*
 * Main page view model that adds nothing to BaseViewModel's shared behavior.
 */
namespace CalbeNex.ViewModels
{
    public class MainPageViewModel : BaseViewModel
    {
        #region Constructor
        public MainPageViewModel() : base()
        {
        }
        #endregion
    }
}
