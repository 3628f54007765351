/*
 * View model for the business unit list that adds nothing beyond its base class.
 */
namespace CalbeNex.ViewModels
{
    public class BusinessUnitListPageViewModel : BaseViewModel
    {
        #region Constructors

        public BusinessUnitListPageViewModel()
        {
        }

        #endregion
    }
}
