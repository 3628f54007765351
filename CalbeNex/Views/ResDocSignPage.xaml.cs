/*
 * Document signing page that sets the Android soft keyboard mode, loads its XAML and binds a new
 * ResDocSignPageViewModel.
 */
using DocuSign.eSign.Client;
using System;
using System.Diagnostics;
using CalbeNex.Common.Interfaces;
using CalbeNex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ResDocSignPage : BaseTemplatedContentPage
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResDocSignPage"/> class that loads ResDocSignPageViewModel and control all its events.
        /// </summary>
        public ResDocSignPage() : base()
        {
            try
            {
                // Pan makes the window slide rather than resize when the keyboard opens; this call
                // is made before the XAML is built.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
                InitializeComponent();
                BindingContext = new ResDocSignPageViewModel();
            }
            catch (Exception exception)
            {
                // Failures go only to debug output; if InitializeComponent throws, BindingContext
                // is never set.
                Debug.WriteLine(exception);
            }
        }
        #endregion
    }
}
