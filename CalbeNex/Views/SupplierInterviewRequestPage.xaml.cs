/*
 * Code-behind for a Xamarin.Forms page whose whole layout comes from compiled XAML, loaded at
 * construction.
 */
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SupplierInterviewRequestPage : ContentPage
	{
		public SupplierInterviewRequestPage ()
		{
			// Builds the XAML-defined elements; named element fields stay null until this runs.
			InitializeComponent ();
		}
	}
}
