/*
 * Code-behind for a page that sets its logo margin by device idiom when built and, on each
 * appearance, pads itself by the iOS safe-area insets minus the bottom one.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCustomeRolePage : CalbeNex.ContentViews.BaseDetailPage
    {
        public SelectCustomeRolePage()
        {
            InitializeComponent();

            // Tablets get 70 units above the logo, other idioms none; both keep 10 below.
            this.magnetLogo.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(0, 70, 0, 10) : new Thickness(0, 0, 0, 10);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var insets = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(this.On<Xamarin.Forms.PlatformConfiguration.iOS>());
            // Dropping the bottom inset lets content run to the screen's bottom edge while top and
            // sides stay padded.
            insets.Bottom = 0;
            this.Padding = insets;
        }
    }
}
