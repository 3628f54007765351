/*
 * Xamarin.Forms page whose constructor only builds the layout defined in its compiled XAML.
 */
using Xamarin.Forms; using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddNotePage : ContentPage
	{
		public AddNotePage()
		{
			InitializeComponent();
		}
	}
}
