using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views;

[XamlFilePath("Views/Project/Approve/FilterApproveProjectPage.xaml")]
public partial class FilterApproveProjectPage : ContentPage
{
	public FilterApproveProjectPage()
	{
		// Builds the controls declared in XAML; named elements stay null until then.
		InitializeComponent();
	}
}
