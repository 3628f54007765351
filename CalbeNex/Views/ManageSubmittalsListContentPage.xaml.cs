/*
 * Xamarin.Forms page code-behind whose constructor only builds the layout declared in its paired
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	public partial class ManageSubmittalsListContentPage : ContentPage
	{
		public ManageSubmittalsListContentPage ()
		{
			InitializeComponent ();
		}
	}
}
