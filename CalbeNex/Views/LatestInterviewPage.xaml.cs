/*
 * Xamarin.Forms content view whose content comes from its XAML partial.
 */
namespace CalbeNex.Views {
    
    
    public partial class LatestInterviewPage : global::Xamarin.Forms.ContentView {

        public LatestInterviewPage() {
            // Loads the XAML-declared content; without this the view stays empty.
            this.InitializeComponent();
        }
    }
}
