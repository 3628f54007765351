/*
 * Code-behind for a Xamarin.Forms page whose content comes from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	public partial class DocumentAddAttachmentPage : ContentPage
	{
		public DocumentAddAttachmentPage()
		{
			// Builds the page's XAML-declared controls; without it the page stays empty.
			this.InitializeComponent();
		}
	}
}
