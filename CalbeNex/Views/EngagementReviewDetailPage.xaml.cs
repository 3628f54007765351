/*
 * Xamarin.Forms page whose constructor only builds its markup-declared controls.
 */
using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class EngagementReviewDetailPage : ContentPage
    {
        public EngagementReviewDetailPage()
        {
            // Skipping this leaves the page empty.
            InitializeComponent();
        }
    }
}
