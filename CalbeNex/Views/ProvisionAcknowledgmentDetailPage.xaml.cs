/*
 * Xamarin.Forms page whose layout comes from compiled XAML, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisionAcknowledgmentDetailPage : ContentPage
	{
		public ProvisionAcknowledgmentDetailPage ()
		{
			// Builds the controls declared in the page's XAML.
			InitializeComponent ();
		}
	}
}
