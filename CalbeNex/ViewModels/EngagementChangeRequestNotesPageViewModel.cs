namespace CalbeNex.ViewModels
{
	public class EngagementChangeRequestNotesPageViewModel : BaseViewModel
	{
		/// <summary>
		/// Declares a view model for the change request notes page that adds no members to
		/// BaseViewModel.
		/// </summary>
		public EngagementChangeRequestNotesPageViewModel()
		{
		}
	}
}
