/*
 * Builds the login page from its compiled XAML, gives the logo a 10-unit bottom margin on tablets,
 * and logs any construction failure instead of rethrowing it.
 */
using System;
using CalbeNex.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : BaseDetailPage
    {
        public LoginPage()
        {
            try
            {
                // Must run before the margin change, because it creates magnetLogo.
                InitializeComponent();

                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    magnetLogo.Margin = new Thickness(0, 0, 0, 10);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
    }
}
