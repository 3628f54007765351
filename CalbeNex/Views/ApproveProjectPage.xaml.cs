/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
namespace CalbeNex.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ApproveProjectPage : Xamarin.Forms.ContentPage {

        public ApproveProjectPage() {
            // Loads the XAML layout, so it must run before any named element is used.
            this.InitializeComponent();
        }
    }
}
