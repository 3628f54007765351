/*
 * Xamarin.Forms page whose code-behind just builds its XAML-declared layout on construction.
 */
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    public partial class AssginedUnAssginedTrackCodePage : ContentPage
    {
        public AssginedUnAssginedTrackCodePage()
        {
            // Loads the page's XAML; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
