using Xamarin.Forms;

namespace CalbeNex.Views
{
    public partial class EngagementChangeRequestAttachmentPage : ContentView
    {
        public EngagementChangeRequestAttachmentPage()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
