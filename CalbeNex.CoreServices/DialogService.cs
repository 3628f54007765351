/*
 * Shows Xamarin.Forms alerts and action sheets on the current main page, and sends error reports
 * to a host service. The awaitable dialogs pass the user's choice to an optional callback after
 * the dialog closes. InfoDailog and ShowError instead queue the alert onto the main thread and
 * return at once. LogException and ShowMessage use InfoDailog for the text the user sees.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using System.Linq;
using CalbeNex.Models;
using CalbeNex.Utilities;

namespace CalbeNex.CoreServices
{
    public class DialogService : IDialogService, ILoggerService
    {
        #region Helpers

        /// <summary>
        /// Resolved from the Xamarin.Forms DependencyService on every access rather than stored, so
        /// the registered implementation is looked up each time a log request is sent.
        /// </summary>
        public IServiceCaller ServiceCaller => DependencyService.Get<IServiceCaller>();

        #endregion

        private NativeAlertPopup nativeAlertPopup;

        #region IDialogService Implementation

        public async Task ActionButtonsConfirmDailog(string title, string cancel, string destruction, string firstActionButtonText, string secondActionButtonText, string thirdActionButtonText, string fourthActionButtonText, Action<string> afterHideCallback)
        {

            // DisplayActionSheet completes with the text of the tapped button, so the callback
            // receives that string, for example the second action text when the user picks it.
            var response = await Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, firstActionButtonText, secondActionButtonText, thirdActionButtonText, fourthActionButtonText);
            afterHideCallback?.Invoke(response);

        }

        public async Task<bool> ConfirmDailog(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            var response = await Application.Current.MainPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(response);
            return response;
        }

        public void InfoDailog(string message, string title = "Alert")
        {
            // The alert is posted to the main thread and not awaited, so this method returns
            // before the user closes it and cannot report when it was dismissed.
            Device.BeginInvokeOnMainThread(() =>
            {

                Application.Current.MainPage.DisplayAlert(title, message, CultureUtility.GetResxNameByValue("Btn_OK"));
            });
        }

        public void ShowError(string errorMessage, string title = "")
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.DisplayAlert(title, errorMessage, CultureUtility.GetResxNameByValue("Btn_OK"));
            });
        }

        public async Task ShowSingleButtonConfirmationMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
            afterHideCallback?.Invoke();
        }

        public async Task TwoActionButtonsConfirmDailog(string title, string cancel, string destruction, string firstActionButtonText, string secondActionButtonText, Action<string> afterHideCallback)
        {

            var response = await Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, firstActionButtonText, secondActionButtonText);
            afterHideCallback?.Invoke(response);

        }

        public void CreateAndLogException(string error)
        {
            var apiRequest = new LogErrorRequest
            {
                ErrorMessage = error,
                Title = "CalbeNex UI Exception - user defined exception"
            };

            // The request is sent with an empty callback and its task is not awaited, so the
            // method returns without waiting for or inspecting the host's response.
            ServiceCaller.CallHostService<LogErrorRequest, LogErrorResponse>(apiRequest, "LogErrorRequest", (response) =>
            {
            });
        }

        public void LogException(Exception ex, bool showDialogAlert = true)
        {
            var apiRequest = new LogErrorRequest
            {
                ErrorMessage = ex.ToString(),
                Title = "CalbeNex UI Exception - " + ex.Source
            };

            ServiceCaller.CallHostService<LogErrorRequest, LogErrorResponse>(apiRequest, "LogErrorRequest", (response) =>
            {
            });

            if (showDialogAlert)
            {
                InfoDailog(CultureUtility.GetResxNameByValue("Technical_Problem"), title: "Alert");
            }
        }


        public void ShowMessage(ResponseBase response, string title = "")
        {
            // Each result message goes on its own line, so messages "A" and "B" display as "A", a
            // newline, then "B". A failed response shows them under the title Alert instead of the
            // caller's title.
            if (response.ResultMessages != null && response.ResultMessages.Any())
            {
                var message = string.Join(Environment.NewLine, response.ResultMessages.Select(m => m.Message));
                InfoDailog(message, response.ResultSuccess ? title : "Alert");
            }
            else
            {
                InfoDailog(CultureUtility.GetResxNameByValue("Technical_Problem"), title: "Alert");

            }
        }

        #endregion
    }
}
