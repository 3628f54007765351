/*
 * Declares the dialog operations that view code calls: awaitable confirmations and action sheets
 * that report the user's choice through a callback, fire-and-forget info and error alerts, and
 * display of a ResponseBase's result messages.
 */
using System;
using System.Threading.Tasks;
using CalbeNex.Models;

namespace CalbeNex.CoreServices
{
    public interface IDialogService
    {
        Task<bool> ConfirmDailog(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback);

        Task ActionButtonsConfirmDailog(string title, string cancel, string destruction, string firstActionButtonText,
           string secondActionButtonText, string thirdActionButtonText, string fourthActionButtonText, Action<string> afterHideCallback);

        Task TwoActionButtonsConfirmDailog(string title, string cancel, string destruction, string firstActionButtonText,
           string secondActionButtonText, Action<string> afterHideCallback);

        Task ShowSingleButtonConfirmationMessage(string message, string title, string buttonText, Action afterHideCallback);

        /// <summary>
        /// A call made through this interface uses this default title, not any default declared on
        /// the implementing method.
        /// </summary>
        void InfoDailog(string message, string title = "");

        void ShowError(string errorMessage, string title = "");

        void ShowMessage(ResponseBase response, string title = "");
    }
}
