/*
 * Page derived from SelectResourceNamePage that only loads its XAML and logs any failure.
 */
using System;
using CalbeNex.CoreServices;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class SelectResourcePage : SelectResourceNamePage
    {
        /// <summary>
        /// The logger is the IDialogService registration cast to ILoggerService.
        /// </summary>
        private ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();

        public SelectResourcePage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
    }
}
