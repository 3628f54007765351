/*
 * Gives the app one shared, lazily created instance that resolves its services from the
 * Xamarin.Forms DependencyService on every property read, plus static helpers for SHA-1 hex
 * hashing and setting the UI culture. LogoutService asks the host to log out and hands the
 * response to the caller only on success, while Logout itself wipes the session, presents a login
 * page, counts the logout for review prompts, resets the language to English and broadcasts a
 * "ShowRating" message. HandlePushSubribedMethod registers or unregisters the device for push
 * notifications and reports the outcome through an optional callback.
 */
using IdentityModel.OidcClient;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using CalbeNex.Common.Enums;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.Forms;
using LogoutRequest = CalbeNex.Models.LogoutRequest;

namespace CalbeNex.Services
{
    /// <summary>
    /// For all the common function used in entire app
    /// </summary>
    public class CommonService
    {
        /// <summary>
        /// Instance of the CommonService class
        /// </summary>
        private static CommonService _instance;

        /// <summary>
        /// The main access server gateway that allow CalbeNex to access server
        /// </summary>
        public IServiceCaller ServiceCaller
        {
            get
            {
                // Nothing is cached here, so each access returns whatever is currently registered
                // for IServiceCaller.
                return DependencyService.Get<IServiceCaller>();
            }
        }

        /// <summary>
        /// Holding the LoggerService instance to log inside the exceptions
        /// </summary>
        public ILoggerService LoggerService
        {
            // Resolves the IDialogService registration and casts it to ILoggerService, so the cast
            // throws InvalidCastException if that registered object does not also implement
            // ILoggerService.
            get { return (ILoggerService)DependencyService.Get<IDialogService>(); }
        }

        /// <summary>
        /// Holding the DialogService instance to dispaly some dialog message in the app
        /// </summary>
        public IDialogService DialogService
        {
            get { return DependencyService.Get<IDialogService>(); }
        }

        /// <summary>
        /// Holding instance of the INavigationService for performing the navigations
        /// </summary>
        public IServices.INavigationService AppNavigationService { get { return DependencyService.Get<IServices.INavigationService>(); } }

        /// <summary>
        /// Private, so the only instance is the one CommonFunction creates on first access.
        /// </summary>
        private CommonService()
        {
        }

        /// <summary>
        /// To access all method for the CommonService class
        /// </summary>
        public static CommonService CommonFunction { get { return _instance ?? (_instance = new CommonService()); } }

        /// <summary>
        /// Calculates the SHA1 Hash for the string variable
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string CalculateSha1Hash(string input)
        {
            // Use input string to calculate SHA-1 Hash
            SHA1 sha1 = SHA1.Create();
            // Hashes the UTF-8 bytes of the input; a null input makes GetBytes throw
            // ArgumentNullException.
            byte[] buffer = Encoding.UTF8.GetBytes(input);
            byte[] hash = sha1.ComputeHash(buffer);

            // Convert bytes to human readable string
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // "x2" writes each byte as two lowercase hex digits, e.g. 10 becomes "0a", so the
                // 20-byte SHA-1 digest always yields a 40-character string.
                builder.Append(hash[i].ToString("x2"));
            }

            // return output as a string
            return builder.ToString();
        }

        /// <summary>
        /// Logs out from the app
        /// </summary>
        public void LogoutService(Action<LogOutResponse> callback)
        {
            // This try covers only building and sending the request; the response lambda runs
            // later and has its own try/finally.
            try
            {
                LogoutRequest request = new LogoutRequest();
                ServiceCaller.CallHostService<LogoutRequest, LogOutResponse>(request, "LogoutRequest", r =>
                {
                    try
                    {
                        // The caller's callback runs only when the host reports success; on a
                        // failed result it is never invoked.
                        if (r.ResultSuccess)
                        {
                            callback(r);
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    finally
                    {
                        // Stops the background aggregator service only when the message center is
                        // enabled in the user's in-app message settings and background in-app
                        // services are flagged as running.
                        if (App.UserSession != null && App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor || App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                        {
                            if (App.UserSession.CurrentUserInfo.InAppMessage != null && App.UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter && App.UserSession.IsBackgroundInAppServices)
                                Matcha.BackgroundService.BackgroundAggregatorService.StopBackgroundService();
                        }
                        // Set on every response, whatever its result or any exception from the
                        // callback.
                        App.UserSession.IsBackgroundInAppServices = true;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
            finally
            {
                // Also set as soon as the request has been dispatched, so the flag is already true
                // before any response arrives.
                App.UserSession.IsBackgroundInAppServices = true;
            }
        }

        /// <summary>
        /// Logs out from the app, Display Login Sceen
        /// </summary>
        public void Logout(object sender = null)
        {
            try
            {
                // Clearing the navigation stack is queued to the UI thread and only done when a
                // user was logged on at the time it runs.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (App.UserSession.LoggedonUser != null)
                    {
                        AppNavigationService.ClearNavigationStack();
                    }
                });

                // CurrentUserInfo gets an empty LoginResponse rather than null, while
                // LoggedonUser, AppData and RootPage are nulled.
                App.UserSession.CurrentUserInfo = new LoginResponse();
                App.UserSession.LoggedonUser = null;
                App.IsUSerLoggedIn = false;
                App.AppData = null;
                App.RootPage = null;

                // The login page depends on the data center and the SSO flag, compared after
                // ToLower so "True" also counts; a data center other than "US" or "EU" presents no
                // login page.
                if (App.UserSession.SelectedDataCenter == "US")
                {
                    if (App.UserSession.LoginBySSOUS.ToLower() == "true")
                    {
                        AppNavigationService.PresentAsMainPage(new SsoLoginPageViewModel());
                    }
                    else
                    {
                        AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                    }
                }
                else if (App.UserSession.SelectedDataCenter == "EU")
                {
                    if (App.UserSession.LoginBySSOUS.ToLower() == "true")
                    {
                        AppNavigationService.PresentAsMainPage(new SsoLoginPageViewModel());
                    }
                    else
                    {
                        AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                    }
                }

                try
                {
                    // Each logout adds one to the review-rating count and stores it as a string in
                    // the application properties; the save is started but not awaited, and any
                    // failure here is logged without stopping the rest of the logout.
                    App.UserSession.ReivewRatingLoginCount += 1;
                    Xamarin.Forms.Application.Current.Properties["REVIEWRATINGLOGINCOUNT"] = App.UserSession.ReivewRatingLoginCount.ToString();
                    Application.Current.SavePropertiesAsync();
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }

                // Every logout resets the UI culture to English, whatever language the user had
                // chosen.
                SetLanguageLocale((int)LanguageType.English);
                // The sender may be null, since it defaults to null; this service is sent in its place.
                MessagingCenter.Send(sender ?? this, "ShowRating", true);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public void HandlePushSubribedMethod(bool isSubscribed, Action<bool> callback = null)
        {
            try
            {
                // Without a device token no request is sent: the user sees a confirm dialog, the
                // callback receives their choice, and the method returns.
                if (App.DeviceToken == string.Empty)
                {
                    var Message = CultureUtility.GetResxNameByValue("Disabled_Notification") + " " + CultureUtility.GetResxNameByValue("Device_Settings");
                    DialogService.ConfirmDailog(Message, CultureUtility.GetResxNameByValue("Device_Settings"), CultureUtility.GetResxNameByValue("Btn_OK"), CultureUtility.GetResxNameByValue("Btn_CANCEL"), re =>
                      {
                          callback?.Invoke(re);
                      });
                    return;
                }

                AddorEditPushNotificationSubscribedUserRequest req = new AddorEditPushNotificationSubscribedUserRequest()
                {
                    DeviceToken = App.DeviceToken,
                    DeviceID = App.UserSession.SSODeviceFootprint,
                    IsSubscribed = isSubscribed,
                    DeviceOS = Device.RuntimePlatform == Device.iOS ? "ios" : "android",
                    AppVersion = Convert.ToString(Xamarin.Essentials.AppInfo.Version),
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                // On failure the host's message is shown as an alert, and the callback still
                // receives the result flag in both cases.
                ServiceCaller.CallHostService<AddorEditPushNotificationSubscribedUserRequest, ResponseBase>(req, "AddorEditPushNotificationSubscribedUserRequest", r =>
                {
                    if (!r.ResultSuccess)
                    {
                        DialogService.ShowMessage(r, "Alert");
                    }
                    callback?.Invoke(r.ResultSuccess);
                });
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while building or sending the request land here; failures
                // inside the response lambda are not caught.
                LoggerService.LogException(ex, true);
            }
        }

        /// <summary>
        /// Set current language
        /// </summary>
        /// <param name="languageID"></param>
        public static void SetLanguageLocale(int languageID)
        {
            // Starts as en-US; English and any ID without a matching case also end up with en-US
            // through the default branch.
            string lang = "en-US";

            switch (languageID)
            {
                case (int)LanguageType.Spanish:
                    lang = "es-ES";
                    break;
                case (int)LanguageType.German:
                    lang = "de-DE";
                    break;
                case (int)LanguageType.Dutch:
                    lang = "nl-NL";
                    break;
                case (int)LanguageType.Swedish:
                    lang = "sv-SE";
                    break;
                case (int)LanguageType.French:
                    lang = "fr-FR";
                    break;
                case (int)LanguageType.Polish:
                    lang = "pl-PL";
                    break;

                default:
                    lang = "en-US";
                    break;
            }

            // The chosen culture name, such as "de-DE" for German, is handed to the platform's
            // ILocalization implementation.
            DependencyService.Get<ILocalization>().SetCulture(lang);
        }
    }
}
