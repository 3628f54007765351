/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds its markup-declared layout.
 */
using CalbeNex.Utilities.Extensions;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
	public partial class ReviewsPage : ContentPage
	{
		public ReviewsPage()
		{
			// Must run before any named controls from the markup are accessed.
			InitializeComponent();
		}
	}
}
