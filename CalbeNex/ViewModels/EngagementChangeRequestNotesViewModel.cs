/*
 * Declares a view model for change request notes that adds no members to BaseViewModel.
 */
namespace CalbeNex.ViewModels
{
	public class EngagementChangeRequestNotesViewModel : BaseViewModel
	{
		public EngagementChangeRequestNotesViewModel()
		{
		}
	}
}
