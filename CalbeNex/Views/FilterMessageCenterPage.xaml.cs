/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FilterMessageCenterPage : ContentPage
	{

        public FilterMessageCenterPage()
		{
			// Builds the XAML-defined content; named elements stay null until this runs.
			InitializeComponent ();
        }
    }
}
