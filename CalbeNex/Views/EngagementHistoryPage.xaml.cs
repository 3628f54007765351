using CalbeNex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	/// <summary>
	/// Page of Engagement EngagementHistory List
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EngagementHistoryPage : ContentView
	{
		public EngagementHistoryPage()
		{
			// Builds the view tree from XAML, which is compiled at build time.
			InitializeComponent();
		}
	}
}
