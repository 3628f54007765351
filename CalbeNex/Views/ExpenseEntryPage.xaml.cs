/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpenseEntryPage : ContentPage
	{
		public ExpenseEntryPage ()
		{
			// Builds the XAML-declared controls; they don't exist before this call.
			InitializeComponent ();
		}
	}
}
