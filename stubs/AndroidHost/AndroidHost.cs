// Stands in for MainActivity (CalbeNex.Droid/MainActivity.cs): Forms' hooks first (HostCore),
// then what CalbeNex.Droid registers on a phone, then LoadApplication(new App()). Push channels, permissions,
// orientation and the splash screen have no counterpart here.
using System.IO;
using CalbeNex.Common;
using CalbeNex.Common.Interfaces;
using CalbeNex.CoreServices;
using CalbeNex.Droid.Culture;
using CalbeNex.Droid.DependencyServices;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Droid
{
    public partial class AndroidHost
    {
        /// <summary>Starts the app as a phone would and waits until it is idle. Starting again replaces the earlier host.</summary>
        public static AndroidHost Start(HostSettings settings = null, TextWriter echo = null)
        {
            var host = new AndroidHost(settings, echo);
            host.Boot(() =>
            {
                // A new process: the App's statics start as they are declared.
                App.AppData = null;
                App.RootPage = null;
                App.ApplicationDataViewModel = null;
                App.GetSetCookie = null;
                App.UserSession = null;
                App.DeviceToken = null;
                App.IsForeground = false;
                App.IsUSerLoggedIn = false;
                App.IsProductionLive = true;
                App.IsEmailSupressedOrNot = true;
                // Nor does it run the periodic tasks an earlier start left running.
                Matcha.BackgroundService.BackgroundAggregatorService.StopBackgroundService();

                DependencyService.RegisterSingleton<ILocalization>(new CultureImplementation());
                DependencyService.RegisterSingleton<IFileHelper>(new FileHelper(host.Settings.FilesFolder, host.Print));
                DependencyService.Register<IKeyboardHelper, DroidKeyboardHelper>();
                DependencyService.RegisterSingleton<IAuthenticationService>(new AuthenticationService(host.Settings));
                new App();
            });
            return host;
        }
    }
}
