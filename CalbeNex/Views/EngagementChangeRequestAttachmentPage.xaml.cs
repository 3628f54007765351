/*
 * Code-behind for a ContentView whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestAttachmentPage : ContentView
    {
        public EngagementChangeRequestAttachmentPage()
        {
            // Builds the controls declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
