using Xamarin.Forms;

namespace CalbeNex.Views;

public partial class FilterApproveSowTimesheetPage : ContentPage
{
	public FilterApproveSowTimesheetPage()
	{
		// Loads the XAML layout; named elements stay null until this runs.
		InitializeComponent();
	}
}
