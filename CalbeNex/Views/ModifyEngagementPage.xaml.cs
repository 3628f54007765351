/*
 * A Xamarin.Forms page whose constructor only loads its compiled XAML layout.
 */
using CalbeNex.Controls;
using Matcha.BackgroundService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyEngagementPage : ContentPage
	{

		public ModifyEngagementPage()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
