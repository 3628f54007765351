/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TelnotraSelectionPage : ContentPage{
		public TelnotraSelectionPage (){
			// Builds the controls declared in XAML; without it the page shows nothing.
			InitializeComponent();
		}
	}
}
