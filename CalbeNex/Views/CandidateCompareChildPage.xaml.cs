/*
 * A XAML-compiled page whose constructor only builds the controls declared in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

using CalbeNex.Utilities;
using CalbeNex.Models;
using CalbeNex.CoreServices;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CandidateCompareChildPage : ContentPage
	{
		public CandidateCompareChildPage()
		{
			// Named XAML elements stay null until this call completes.
			InitializeComponent();
		}
	}
}
