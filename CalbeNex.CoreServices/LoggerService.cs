/*
 * Sends error reports to the host service as LogErrorRequest calls and, for exceptions, can show
 * the user a generic technical-problem alert. The service caller and the dialog service are both
 * resolved from DependencyService on each use.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.CoreServices
{
    public class LoggerService : ILoggerService
    {
        #region Helpers

        public IServiceCaller ServiceCaller => DependencyService.Get<IServiceCaller>();
        public IDialogService DialogService => DependencyService.Get<IDialogService>();

        #endregion


        public void CreateAndLogException(string error)
        {
            var apiRequest = new LogErrorRequest
            {
                ErrorMessage = error,
                Title = "CalbeNex UI Exception - user defined exception"
            };

            ServiceCaller.CallHostService<LogErrorRequest, LogErrorResponse>(apiRequest, "LogErrorRequest", (response) =>
            {
            });
        }

        public void LogException(Exception ex, bool showDialogAlert = true)
        {
            // ToString supplies the full exception text including the stack trace, and the title
            // carries the exception's Source.
            var apiRequest = new LogErrorRequest
            {
                ErrorMessage = ex.ToString(),
                Title = "CalbeNex UI Exception - " + ex.Source
            };

            // Not awaited, so the optional alert below is shown without waiting for the log call
            // to finish.
            ServiceCaller.CallHostService<LogErrorRequest, LogErrorResponse>(apiRequest, "LogErrorRequest", (response) =>
            {
            });

            if (showDialogAlert)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Technical_Problem"), title: "Alert");
            }
        }

    }
}
