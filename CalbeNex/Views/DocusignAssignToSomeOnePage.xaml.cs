/*
 * Xamarin.Forms page with compiled XAML markup; the code-behind only builds the declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeNex.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class DocusignAssignToSomeOnePage : ContentPage
	{
		public DocusignAssignToSomeOnePage ()
		{
			// Creates the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
