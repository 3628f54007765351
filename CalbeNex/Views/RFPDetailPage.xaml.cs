/*
 * Xamarin.Forms content page whose XAML is compiled ahead of time; its constructor only loads that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.ViewModels;
using CalbeNex.Models;
using CalbeNex.Controls;

namespace CalbeNex.Views
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RFPDetailPage : ContentPage
	{
        public RFPDetailPage ()
		{
			// Builds the elements declared in the page's XAML; named elements are null until this
			// call.
			InitializeComponent ();
		}       
    }
}
