using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// Engagement review page
    /// </summary>
    public partial class EngagementReviewPage : ContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EngagementReviewPage()
        {
            // Builds the XAML controls; this constructor sets no BindingContext for their
            // bindings.
            InitializeComponent();
        }
    }
}
