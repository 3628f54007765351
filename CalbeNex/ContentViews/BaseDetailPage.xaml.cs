/*
 * Hosts a XAML page whose body, action pop-up and confirm pop-up slots are filled through view
 * properties, and reapplies iOS safe-area padding each time it appears.
 */
using System;
using CalbeNex.CoreServices;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace CalbeNex.ContentViews
{
	public partial class BaseDetailPage : ContentPage
	{ 
        /// <summary>
        /// Resolved through DependencyService on every access rather than cached.
        /// </summary>
        public ILoggerService LoggerService => DependencyService.Get<ILoggerService>();

        public BaseDetailPage()
		{
			
			try
			{
                InitializeComponent();

            }
			catch(Exception ex)
			{
                // The exception is logged and not rethrown, so construction still completes.
                this.LoggerService.LogException(ex, true);
            }
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			var iOSPageSafeAreaPadding = On<iOS>().SafeAreaInsets();

			// Remove padding added by SafeAreaProperty.
			iOSPageSafeAreaPadding.Bottom = 0;
			// Only the top, left and right insets remain as page padding.
			Padding = iOSPageSafeAreaPadding;
		}

		/// <summary>
		/// Setting this replaces whatever view the BodyContent element currently holds.
		/// </summary>
		public View PageContent
		{
			get
			{
				return BodyContent.Content;
			}
			set
			{
				BodyContent.Content = value;
			}
		}

		public View PopUp
		{
			get
			{
				return PopUpActionConent.Content;
			}
			set
			{
				PopUpActionConent.Content = value;
			}
		}

		public View ConfirmPopUp
		{
			get
			{
				return ConfirmPopUpConent.Content;
			}
			set
			{
				ConfirmPopUpConent.Content = value;
			}
		}

	}
}
