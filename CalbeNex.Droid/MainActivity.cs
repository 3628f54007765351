/*
 * Hosts the Xamarin.Forms app in a single Android activity and connects it to platform services.
 * OnCreate sets layouts and orientation, initialises the plugins and Forms, creates a push
 * notification channel when Play Services are available, and then loads App. Because the activity
 * is single-task and declares URL callback filters, later launches arrive through OnNewIntent.
 * OnNewIntent forwards notification data through MessagingCenter and passes the callback URI to
 * the Auth0 mediator. Back presses become Forms navigation pops, and permission results go to
 * Xamarin.Essentials after storage entries are adjusted on newer Android versions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Xamarin.Essentials;
using Xamarin.Forms;
using Matcha.BackgroundService.Droid;
using Android.Views;
using Android.Gms.Common;
using System.Linq;
using AndroidX.AppCompat.App;
using CalbeNex.Droid.DependencyServices;
using CalbeNex.CoreServices;
using Auth0.OidcClient;
using Newtonsoft.Json;
using LabelHtml.Forms.Plugin.Droid;

namespace CalbeNex.Droid
{
    /// <summary>
    /// SingleTask keeps one instance, so redirects matching the intent filters below reach the
    /// running activity through OnNewIntent instead of starting a new one. The listed configuration
    /// changes are handled without recreating the activity.
    /// </summary>
    [Activity(Label = "Ixsario VMS (TELNOTRA)", Icon = "@mipmap/icon", Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTask, Exported = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "com.velvanix.zcmobile",
        DataHost = "login.evvalor.example",
        DataPathPrefix = "/android/com.velvanix.zcmobile/callback"
    )]

    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "com.calbenex",
        DataHost = "www.evvalor.example",
        DataPathPrefix = "/android/com.calbenex/callback"
    )]

    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // Resolved on each access from the IDialogService registration, so that implementation
        // must also implement ILoggerService.
        private ILoggerService LoggerService => (ILoggerService)DependencyService.Get<IDialogService>();
        // Notifications posted with this channel ID get the High importance set in
        // CreateNotificationChannel.
        private const string NOTIFICATIONCHANNELID = "TELNOTRA";
        private const string NOTIFICATIONCHANNELNAME = "Push Notifications";
        private const string NOTIFICATIONCHANNELDESCRIPTION = "Receive notifications";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // Layout resources and orientation are set before base.OnCreate so the Forms
                // activity picks them up while building its views.
                TabLayoutResource = Resource.Layout.Tabbar;
                ToolbarResource = Resource.Layout.Toolbar;
                // Phones (screen size class below large) are locked to portrait, while tablets
                // keep free rotation.
                if (!IsPad(this))
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                }
                base.OnCreate(savedInstanceState);

                // Forces light mode regardless of the system theme.
                AppCompatDelegate.DefaultNightMode = (int)AppCompatDelegate.ModeNightNo;

                DependencyService.Register<DroidKeyboardHelper>();

                BackgroundAggregator.Init(this);

                HtmlLabelRenderer.Initialize();

                // Essentials and Forms must be initialised before LoadApplication constructs App,
                // which depends on them.
                Platform.Init(this, savedInstanceState);
                Forms.Init(this, savedInstanceState);
                if (IsPlayServicesAvailable())
                {
                    CreateNotificationChannel();
                }

                LoadApplication(new App());
            }
            catch (Exception ex)
            {
                // Startup failures are logged instead of crashing, in which case App may never be
                // loaded.
                LoggerService.LogException(ex, true);
            }

        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // On Android 13 and later, storage permission results are overwritten as Granted
            // before forwarding, so Essentials and the base class see them as granted whatever the
            // user chose.
            if (DeviceInfo.Version.Major >= 13)
            {
                if (permissions.Where(p => p.Equals("android.permission.WRITE_EXTERNAL_STORAGE")).Any() || permissions.Where(p => p.Equals("android.permission.READ_EXTERNAL_STORAGE")).Any())
                {
                    int indexWriteExternal = Array.IndexOf(permissions, "android.permission.WRITE_EXTERNAL_STORAGE");
                    int indexReadExternal = Array.IndexOf(permissions, "android.permission.READ_EXTERNAL_STORAGE");
                    if (indexWriteExternal != -1 && indexWriteExternal < permissions.Length)
                    {
                        grantResults[indexWriteExternal] = Permission.Granted;
                    }

                    if (indexReadExternal != -1 && indexReadExternal < permissions.Length)
                    {
                        grantResults[indexReadExternal] = Permission.Granted;
                    }

                }
            }
            // Essentials must receive the result so its pending permission requests complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnNewIntent(Intent intent)
        {
            try
            {
                base.OnNewIntent(intent);
                string extraInfoContent = string.Empty;
                if (intent != null)
                {
                    if (intent.Extras != null)
                    {
                        // ExtraInfo carries a JSON object of string pairs, e.g. {"a":"1"} becomes
                        // a one-entry dictionary sent to App.NotificationReceived subscribers.
                        extraInfoContent = intent.Extras.GetString("ExtraInfo");
                        if (!string.IsNullOrEmpty(extraInfoContent))
                        {
                            var messageData = JsonConvert.DeserializeObject<Dictionary<string, string>>(extraInfoContent);
                            MessagingCenter.Send<object, Dictionary<string, string>>(this, App.NotificationReceived, messageData);
                        }
                    }
                    // Runs for every non-null intent; the Auth0 mediator uses the data URI to
                    // finish a pending browser login.
                    ActivityMediator.Instance.Send(intent.DataString);
                }
            }
            catch (Exception ex)
            {
                // Malformed JSON or subscriber errors are logged rather than crashing the
                // activity.
                LoggerService.LogException(ex, true);
            }
        }

        private bool IsPad(Context context)
        {
            // Masks out the size class, e.g. SizeNormal (2) is below SizeLarge (3), so a normal
            // phone is not a pad, while large and xlarge screens are.
            return (context.Resources.Configuration.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) >= Android.Content.Res.ScreenLayout.SizeLarge;
        }

        public override void OnBackPressed()
        {
            try
            {
                // Pops the flyout detail stack when it has pages, otherwise the main page stack.
                // base.OnBackPressed is never called, so back never closes the activity here.
                // RootPage must be a FlyoutPage, or the cast throws and is rethrown.
                if (App.RootPage != null && ((FlyoutPage)App.RootPage).Detail.Navigation.NavigationStack.Any())
                {
                    ((FlyoutPage)App.RootPage).Detail.Navigation.PopAsync();
                }
                else
                {
                    if (Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count > 0)
                    {
                        Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        bool IsPlayServicesAvailable()
        {
            // Any result other than Success returns false, which skips channel creation; only
            // non-resolvable errors also finish the activity.
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    System.Console.WriteLine("Error: " + GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }
                else
                {
                    System.Console.WriteLine("Error: Play services not supported!");
                    Finish();
                }
                return false;
            }
            else
            {
                System.Console.WriteLine("Play Services available.");
                return true;
            }
        }

        private void CreateNotificationChannel()
        {
            // Notification channels exist only on Android 8.0 (API 26) and later; creating a
            // channel that already exists does not duplicate it.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                var channel = new NotificationChannel(
                    NOTIFICATIONCHANNELID,
                    NOTIFICATIONCHANNELNAME,
                    NotificationImportance.High)
                {
                    Description = NOTIFICATIONCHANNELDESCRIPTION
                };
                notificationManager.CreateNotificationChannel(channel);
            }
        }



    }
}
