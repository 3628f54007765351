/*
 * Code-behind for a Xamarin.Forms page whose content comes from its XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
	public partial class ResourcePersonalDocumentsPage : ContentPage
	{
		public ResourcePersonalDocumentsPage()
		{
			// Loads the XAML-declared elements; they are null before this call.
			InitializeComponent();
		}
	}
}
