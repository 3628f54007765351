/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its XAML layout.
 */
using CalbeNex.Controls;
namespace CalbeNex.Views
{
	public partial class AdjustmentDetailPage : Xamarin.Forms.ContentPage
	{
		public AdjustmentDetailPage()
		{
			// Creates the controls declared in the page's XAML markup.
			InitializeComponent();
		}
	}
}
