/*
 * Builds a transparent loading overlay: a round-bordered stack layout holding a spinner and a
 * label, each styled by a key looked up in the application's resources. Any exception during
 * setup, such as a missing key, is caught in the constructor and logged.
 */
using CalbeNex.CoreServices;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CalbeNex.Controls
{
    public class TelnotraActivityIndicator : ContentView
    {
		/// <summary>
		/// Resolved through DependencyService on every access.
		/// </summary>
		ILoggerService loggerService => (ILoggerService)DependencyService.Get<IDialogService>();

		public TelnotraActivityIndicator()
		{
			try
			{
				BackgroundColor = Color.Transparent;
				AutomationId = "CommonActivityIndicator";
				LoadControls();
			}
			catch (Exception ex)
			{
				loggerService.LogException(ex, true);
			}
		}

		private void LoadControls()
        {
			var layout = new TelnotraRoundBorderStackLayout
			{
				Style = (Style)Application.Current.Resources["activityIndicator_RoundBorderStackLayout"]
			};

			var activityIndicator = new ActivityIndicator
			{
				Style = (Style)Application.Current.Resources["activityIndicator"]
			};

			var loadingLabel = new Label
			{
				Style = (Style)Application.Current.Resources["activityIndicatorLoadingLabel"]
			};

			layout.Children.Add(activityIndicator);
			layout.Children.Add(loadingLabel);

			Content = layout;
        }
	}
}
