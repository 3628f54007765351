/*
 * Code-behind for a Xamarin.Forms page whose interface is declared in XAML.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class FilterEngagementTrackCodePage : ContentPage
    {
        #region Constructors

        public FilterEngagementTrackCodePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
