/*
 * Code-behind for a compiled-XAML ContentView whose constructor just loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EngagementApproveHistoryPage : ContentView
	{
		public EngagementApproveHistoryPage()
		{
			// Builds the children declared in XAML; named elements stay unset until this runs.
			InitializeComponent ();
		}
	}
}
