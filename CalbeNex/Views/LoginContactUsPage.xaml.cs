/*
 * Xamarin.Forms content view that only loads its XAML-declared layout when constructed.
 */
namespace CalbeNex.Views {

    public partial class LoginContactUsPage : global::Xamarin.Forms.ContentView {

        public LoginContactUsPage() {
            this.InitializeComponent();
        }
    }
}
