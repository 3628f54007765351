using Xamarin.Forms;

namespace CalbeNex.Views
{
    /// <summary>
    /// Reset Password Page
    /// </summary>
    public partial class ResetPasswordPage : CalbeNex.ContentViews.BaseDetailPage
    {
        # region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetPasswordPage" /> class.
        /// </summary>
        public ResetPasswordPage()
        {
            try
            {
                // Must run before the margin change, because magnetLogo is only assigned once the
                // XAML is loaded.
                InitializeComponent();
                
                // magnet logo change based on device type
                magnetLogo.Margin = Device.Idiom == TargetIdiom.Phone ? new Thickness(0, 60, 0, 10) : new Thickness(0, 0, 0, 10);
            }
            catch (System.Exception e)
            {
                // Failures are logged instead of rethrown, so the page still opens.
                LoggerService.LogException(e, true);
            }
        }

        # endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keep the page inside the iOS safe area, except at the bottom
            var safeArea = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
            // Clearing the bottom inset keeps content clear of the notch and status bar while
            // letting the page extend under the home indicator.
            safeArea.Bottom = 0;
            Padding = safeArea;
        }

    }

}
