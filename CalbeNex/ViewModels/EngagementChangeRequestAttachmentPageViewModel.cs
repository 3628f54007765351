/*
 * Declares a list view model for the change request attachment page that adds no members to
 * BaseListViewModel.
 */
namespace CalbeNex.ViewModels
{
	public class EngagementChangeRequestAttachmentPageViewModel : BaseListViewModel
	{
		public EngagementChangeRequestAttachmentPageViewModel()
		{
		}
	}
}
