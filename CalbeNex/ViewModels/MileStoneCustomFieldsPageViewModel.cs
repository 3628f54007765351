/*
 * Declares an empty detail view model that adds no state or behaviour to its base.
 */
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class MileStoneCustomFieldsPageViewModel : BaseDetailViewModel
    {
        public MileStoneCustomFieldsPageViewModel()
        {
        }
    }
}
