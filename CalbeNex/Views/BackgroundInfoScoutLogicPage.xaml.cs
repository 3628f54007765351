/*
 * Content view compiled from XAML at build time, with no code-behind logic.
 */
#nullable disable
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class BackgroundInfoScoutLogicPage : ContentView
{
    public BackgroundInfoScoutLogicPage()
	{
		// Builds the child elements defined in the XAML markup.
		InitializeComponent();
	}
}
