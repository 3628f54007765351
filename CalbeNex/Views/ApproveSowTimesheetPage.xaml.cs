using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApproveSowTimesheetPage : ContentPage
    {
        #region #Constructor
        public ApproveSowTimesheetPage()
        {
            // Builds the visual tree from the compiled XAML markup, so any later code that reads
            // named elements must come after this call.
            InitializeComponent();
        }
        #endregion

    }
}
