/*
 * Xamarin.Forms page code-behind whose only logic loads its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeNex.Utilities;
using CalbeNex.Utilities.Extensions;


namespace CalbeNex.Views
{
	public partial class AddEditPersonalDocPage : ContentPage
	{
		public AddEditPersonalDocPage()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent();
		}
	}
}
