/*
 * Code-behind for a Xamarin.Forms ContentView whose layout is defined in its XAML.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;

namespace CalbeNex.Views
{
	public partial class ViewOpenRequisitionCertificationPage : ContentView
	{
		public ViewOpenRequisitionCertificationPage()
		{
			// Builds the controls declared in XAML, so it must run first.
			InitializeComponent();
		}
	}
}
