using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementChangeRequestNotesPage : ContentView
    {
        public EngagementChangeRequestNotesPage()
        {
            // Loads the compiled XAML; body and footer bind to BindingContext.
            InitializeComponent();
        }
    }
}
