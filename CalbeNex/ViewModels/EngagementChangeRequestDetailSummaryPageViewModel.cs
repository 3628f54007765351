/*
 * Declares a view model for the change request detail summary page that adds no members to
 * BaseViewModel.
 */
namespace CalbeNex.ViewModels
{
	public class EngagementChangeRequestDetailSummaryPageViewModel : BaseViewModel
	{
		public EngagementChangeRequestDetailSummaryPageViewModel()
		{
		}
	}
}
