/*
 * Code-behind for a compiled-XAML content view whose constructor only builds the markup-defined
 * layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EngagementWorkerPage : ContentView
    {
        public EngagementWorkerPage()
        {
            // Loads the compiled XAML; named elements stay null until this call.
            InitializeComponent();
        }   
    }
}
