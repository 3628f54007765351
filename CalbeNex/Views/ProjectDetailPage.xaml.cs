/*
 * Xamarin.Forms page whose content InitializeComponent builds from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProjectDetailPage : ContentPage
	{
		public ProjectDetailPage()
		{
			InitializeComponent();
		}
	}
}
