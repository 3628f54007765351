/*
 * A view model that derives from BaseViewModel and adds no members or behavior of its own.
 */
namespace CalbeNex.ViewModels
{
    public class SowTimesheetAdjustmentPageViewModel : BaseViewModel
    {
        public SowTimesheetAdjustmentPageViewModel(){

        }
    }
}
