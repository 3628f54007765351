/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewServiceInvoiceListPage : ContentView
	{
		public ViewServiceInvoiceListPage ()
		{
			// Builds the XAML-declared children; named elements stay unset until this runs.
			InitializeComponent ();
		}
	}
}
