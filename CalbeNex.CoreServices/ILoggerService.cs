/*
 * Declares reporting an exception or a plain error text, with an optional alert to the user.
 */
using System;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.CoreServices
{
    public interface ILoggerService
    {
        void LogException(Exception ex, bool showDialogAlert = true);
        void CreateAndLogException(string error);
    }
}
