/*
 * Xamarin.Forms page code-behind; its constructor just builds the layout declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
	public partial class ApproveMiscDocumentPage : ContentPage
	{
		public ApproveMiscDocumentPage()
		{
			InitializeComponent();
		}
	}
}
