/*
 * Xamarin.Forms page code-behind; its constructor just loads the controls defined in the matching
 * XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	public partial class RequisitionDetailPage : ContentPage
	{
		public RequisitionDetailPage ()
		{
			InitializeComponent ();
		}
	}
}
