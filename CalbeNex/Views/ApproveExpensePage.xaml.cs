using CalbeNex.ContentViews;
using Xamarin.Forms;

namespace CalbeNex.Views
{
	public partial class ApproveExpensePage : ContentPage
	{
		/// <summary>
		/// Page where employees can view and approve expense reports.
		/// Shows report details and provides a decision button for approvals.
		/// </summary>
		public ApproveExpensePage()
		{
			// Builds the page from its XAML, including the row template whose buttons bind to the
			// page's view model commands.
			InitializeComponent();
		}
	}
}
