/*
 * Code-behind for a compiled-XAML ContentView whose constructor loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdjustmentTrackPage : ContentView
	{
		public AdjustmentTrackPage()
		{
			// Builds the views declared in the paired XAML.
			InitializeComponent();
		}
	}
}
