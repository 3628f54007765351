/*
 * Code-behind for a Xamarin.Forms page whose constructor builds its XAML layout.
 */
namespace CalbeNex.Views {
    
    public partial class RFPListPage : global::Xamarin.Forms.ContentPage {
        
        public RFPListPage() {
            // Must run before any named XAML element is accessed.
            this.InitializeComponent();
        }
    }
}
