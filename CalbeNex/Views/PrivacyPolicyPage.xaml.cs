/*
 * Xamarin.Forms page whose code-behind only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeNex.Controls;
using CalbeNex.ContentViews;

namespace CalbeNex.Views
{
    public partial class PrivacyPolicyPage : ContentPage
	{
        public PrivacyPolicyPage()
		{
			// Builds the XAML-declared controls; named elements are null before this.
			InitializeComponent();
		}
	}
}
