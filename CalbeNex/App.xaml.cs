/*
 * Bootstraps the app by restoring saved values from the Properties store into the static session,
 * adding phone or tablet styles, registering services and choosing the first page from the stored
 * data centre and login preference. Restoring a data centre also resolves its service URLs, which
 * can query server time to choose between regular and approval endpoints and can update the
 * production flag. The lifecycle handlers track foreground state, write the session back to
 * Properties on sleep, and start or stop the Matcha background service for vendor and client users
 * who have the message centre enabled. The static members are state shared by all of these
 * methods.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using CalbeNex.Views;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.CoreServices;
using CalbeNex.ViewModels;
using Newtonsoft.Json;
using Matcha.BackgroundService;
using CalbeNex.Common.Enums;

namespace CalbeNex
{
    public partial class App : Application
    {
        #region Global Properties
        public static object AppData;
        public static MainPage RootPage { get; set; }
        public static object ApplicationDataViewModel { get; set; }
        public static List<string> GetSetCookie { get; set; }
        /// <summary>
        /// Static session shared across the app; the constructor creates it only when it is null,
        /// so an existing instance is kept.
        /// </summary>
        public static CalbeNexSystemConfiguration UserSession { get; set; }
        public static string DeviceToken { get; set; }
        /// <summary>
        /// Set to true by OnStart and OnResume, and to false by OnSleep.
        /// </summary>
        public static bool IsForeground { get; set; }
        /// <summary>
        /// Resolved from DependencyService on every access through the dialog service registration,
        /// then cast to ILoggerService.
        /// </summary>
        public ILoggerService LoggerService { get { return (ILoggerService)DependencyService.Get<IDialogService>(); } }
        public static bool IsUSerLoggedIn = false;
        /// <summary>
        /// Starts as true, but GetAppPropertiesToSession overwrites it at load time and sets it to
        /// false when nothing is stored; AreProductionEndpointsLive can set it again.
        /// </summary>
        public static bool IsProductionLive = true;
        public static bool IsEmailSupressedOrNot = true;
        #endregion

        #region Constructor
        public App()
        {
            try
            {
                InitializeComponent();
                if (UserSession == null)
                {
                    UserSession = new CalbeNexSystemConfiguration();
                }
                // Must run before the page choice below, because it fills SelectedDataCenter from
                // stored Properties; with no stored centre the value stays empty and the
                // data-centre selection page is shown.
                LoadAppsetiings();
                DependencyService.Register<DialogService>();
                DependencyService.Register<ServiceCaller>();
                DependencyService.Register<NavigationService>();
                DependencyService.Register<ViewLocator>();
                if (!String.IsNullOrEmpty(UserSession.SelectedDataCenter))
                {
                    if (UserSession.SelectedDataCenter == "US")
                    {
                        // The per-centre flags are stored as strings. PIN login wins over SSO, and
                        // a missing value or any value other than "true" falls through to the
                        // password login page; for example, when both keys are "true" the PIN page
                        // is shown.
                        if (Properties.ContainsKey("LobinByPinUS") && (string)Properties["LobinByPinUS"] == "true")
                        {
                            Current.MainPage = new PinLoginPage { BindingContext = new PinLoginPageViewModel() };
                        }
                        else if (Properties.ContainsKey("LoginBySSOUS") && (string)Properties["LoginBySSOUS"] == "true")
                        {
                            Current.MainPage = new SsoLoginPage { BindingContext = new SsoLoginPageViewModel() };
                        }
                        else
                        {
                            Current.MainPage = new LoginPage { BindingContext = new LoginPageViewModel() };
                        }
                    }
                    else if (UserSession.SelectedDataCenter == "EU")
                    {
                        // Same precedence as the US branch, but reading the EU keys.
                        if (Properties.ContainsKey("LobinByPinEU") && (string)Properties["LobinByPinEU"] == "true")
                        {
                            Current.MainPage = new PinLoginPage { BindingContext = new PinLoginPageViewModel() };
                        }
                        else if (Properties.ContainsKey("LoginBySSOEU") && (string)Properties["LoginBySSOEU"] == "true")
                        {
                            Current.MainPage = new SsoLoginPage { BindingContext = new SsoLoginPageViewModel() };
                        }
                        else
                        {
                            Current.MainPage = new LoginPage { BindingContext = new LoginPageViewModel() };
                        }
                    }
                }
                else
                {
                    Current.MainPage = new SelectDataCentrePage { BindingContext = new SelectDataCentrePageViewModel() };
                }
            }
            catch (Exception ex)
            {
                // Any start-up failure, including a non-string value stored under a login key,
                // ends here, and MainPage stays as it was before the throw.
                LoggerService.LogException(ex, true);
            }

        }
        #endregion

        #region Lifecycle Methods
        protected override void OnStart()
        {
            IsForeground = true;
        }
        protected override void OnSleep()
        {
            IsForeground = false;
            // Persists the session before any background work is stopped, so the stored values are
            // written even when the user checks below do nothing.
            SetAppPropertiesFromSession();
            if (UserSession != null && UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor || UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
            {
                // Stops the service only when the session marks background in-app services as
                // running.
                if (UserSession.CurrentUserInfo.InAppMessage != null && UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter && UserSession.IsBackgroundInAppServices)
                {
                    Matcha.BackgroundService.BackgroundAggregatorService.StopBackgroundService();
                }
            }

        }
        protected override void OnResume()
        {
            IsForeground = true;
            // When a user is signed in, the background service may be restarted; otherwise the
            // else branch stops it.
            if (IsUSerLoggedIn)
            {
                if (UserSession != null && UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor || UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                {
                    if (UserSession.CurrentUserInfo.InAppMessage != null && UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter)
                    {
                        // Per-device JSON record that holds the user's choice about running in-app
                        // messaging in the background.
                        var inappDataJSON = Current.Properties.ContainsKey("INAPPLOCALSTORAGE") ? (string)Current.Properties["INAPPLOCALSTORAGE"] : null;
                        if (inappDataJSON != null)
                        {
                            var inappData = JsonConvert.DeserializeObject<InAppDevicesLocalStorageValue>(inappDataJSON);
                            // The stored choice is applied only when the record belongs to the
                            // signed-in user, matched by email, so a choice saved for another
                            // account is ignored.
                            if (inappData != null && inappData.UserName == UserSession.CurrentUserInfo.EmailAddress)
                            {
                                UserSession.IsBackgroundInAppServices = inappData.IsInAppRunBackgroundServices;
                            }
                        }
                        if (UserSession.IsBackgroundInAppServices)
                        {
                            Matcha.BackgroundService.BackgroundAggregatorService.StartBackgroundService();
                        }
                    }
                }
            }
            else
            {
                if (UserSession != null && UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Vendor || UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Client)
                {
                    if (UserSession.CurrentUserInfo.InAppMessage != null && UserSession.CurrentUserInfo.InAppMessage.ShowMessageCenter && UserSession.IsBackgroundInAppServices)
                    {
                        Matcha.BackgroundService.BackgroundAggregatorService.StopBackgroundService();
                    }
                }
            }

        }
        #endregion

        #region Generic  Methods
        private void LoadAppsetiings()
        {
            try
            {
                GetAppPropertiesToSession();
                // Any idiom other than Phone, such as tablet or desktop, gets the tablet style
                // dictionary.
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    Application.Current.Resources.Add(new Styles.PhoneDevices());
                }
                else
                {

                    Application.Current.Resources.Add(new Styles.TabletDevices());
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        private void GetAppPropertiesToSession()
        {

            try
            {
                // SetAppPropertiesFromSession writes this as lowercase "true" or "false", and
                // Convert.ToBoolean reads either form; a missing key gives false, which makes
                // endpoint resolution check server time.
                IsProductionLive = Properties.ContainsKey("IsProductionLive") ? Convert.ToBoolean(Properties["IsProductionLive"]) : false;
                if (Properties.ContainsKey("SelectedDataCenter"))
                {
                    // Resolves URLs and sets SelectedDataCenter before any page is built, because
                    // the constructor's page choice reads that field.
                    SetEndpointsForEUAndUS((String)Properties["SelectedDataCenter"]);
                }
                UserSession.SelectLoginType = Properties.ContainsKey("SelectLoginType") ? Convert.ToString(Properties["SelectLoginType"]) : "";
                if ("iOS" == Device.RuntimePlatform)
                {
                    // The Touch ID setting is restored only on iOS.
                    UserSession.IsEnabledTouchId = Properties.ContainsKey("IsEnabledTouchId") ? Convert.ToString(Properties["IsEnabledTouchId"]) : "";
                }

                UserSession.RememberedUser = Properties.ContainsKey("RememberedUser") ? Convert.ToString(Properties["RememberedUser"]) : "";
                DeviceToken = Properties.ContainsKey("DEVICETOEKN") ? (string)Properties["DEVICETOEKN"] : "";
                UserSession.IsSubscribed = Properties.ContainsKey("ISSUBSCRIBED") ? (string)Properties["ISSUBSCRIBED"] : "";
                var reviewRatingLoginCount = Properties.ContainsKey("REVIEWRATINGLOGINCOUNT") ? (string)Properties["REVIEWRATINGLOGINCOUNT"] : "";
                // A stored "3" becomes 3, and a missing or empty value becomes 0.
                UserSession.ReivewRatingLoginCount = !string.IsNullOrEmpty(reviewRatingLoginCount) ? Convert.ToInt32(reviewRatingLoginCount) : 0;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        private void SetAppPropertiesFromSession()
        {
            try
            {
                // Always written, so a production state changed by AreProductionEndpointsLive is
                // reused at the next launch and skips the server-time query.
                Properties["IsProductionLive"] = Convert.ToString(IsProductionLive).ToLower();
                // Only non-empty values are written from here on, so clearing a session field does
                // not erase a value stored earlier.
                if (!String.IsNullOrEmpty(UserSession.SelectedDataCenter))
                {
                    Properties["SelectedDataCenter"] = UserSession.SelectedDataCenter;
                }
                if (!String.IsNullOrEmpty(UserSession.IsEnabledTouchId))
                {
                    Properties["IsEnabledTouchId"] = UserSession.IsEnabledTouchId.ToString();
                }
                if (!String.IsNullOrEmpty(UserSession.RememberedUser))
                {
                    Properties["RememberedUser"] = UserSession.RememberedUser;
                }
                if (!String.IsNullOrEmpty(DeviceToken))
                {
                    Properties["DEVICETOEKN"] = DeviceToken;
                }
                if (!String.IsNullOrEmpty(UserSession.IsSubscribed))
                {
                    Properties["ISSUBSCRIBED"] = UserSession.IsSubscribed.ToString();
                }
                // Always written, even when the count is 0, so the next load gets a parseable
                // number.
                Properties["REVIEWRATINGLOGINCOUNT"] = UserSession.ReivewRatingLoginCount.ToString();
                if (!String.IsNullOrEmpty(UserSession.DeviceType))
                {
                    Properties["DeviceType"] = UserSession.DeviceType;
                }
                if (!String.IsNullOrEmpty(UserSession.NeverRemind))
                {
                    Properties["NeverRemind"] = UserSession.NeverRemind.ToString();
                }
                if (!String.IsNullOrEmpty(UserSession.DateRemind))
                {
                    Properties["DateRemind"] = UserSession.DateRemind;
                }
                if (!String.IsNullOrEmpty(UserSession.SelectLoginType))
                {
                    Properties["SelectLoginType"] = UserSession.SelectLoginType.ToString();
                }
                if (!String.IsNullOrEmpty(UserSession.UserName))
                {
                    Properties["UserName"] = UserSession.UserName;
                }
                if (!String.IsNullOrEmpty(UserSession.Password))
                {
                    // The password is kept in secure storage at sign-in, never in plain app properties.
                    Properties.Remove("Password");
                }
                if (!String.IsNullOrEmpty(UserSession.LoginBySSOUS))
                {
                    Properties["LoginBySSOUS"] = UserSession.LoginBySSOUS.ToString();
                }
                if (!String.IsNullOrEmpty(UserSession.LoginBySSOAuthType))
                {
                    Properties["LoginBySSOAuthType"] = UserSession.LoginBySSOAuthType.ToString();
                }
                if (!String.IsNullOrEmpty(UserSession.RememberedSSO))
                {
                    Properties["RememberedSSO"] = UserSession.RememberedSSO;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, true);
            }
        }
        /// <summary>
        /// Returns true when production is not yet live, which means the approval endpoints may
        /// apply; SetEndpointsForEUAndUS negates the result.
        /// </summary>
        private static bool RequiredIOSApprovalCheck(ref string errorMessage)
        {
            bool requredAppStoreApproveCheck = true;
            try
            {
                requredAppStoreApproveCheck = !IsProductionLive;
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                requredAppStoreApproveCheck = false;
            }
            return requredAppStoreApproveCheck;
        }
        private static bool AreProductionEndpointsLive(ref string errorMessage)
        {
            // Fixed UTC cutoff compared against server time below.
            var productionLiveUTCDate = new DateTime(2023, 10, 20, 6, 30, 0);
            bool IsProductionAPIsLive = true;
            try
            {
                var serverDateTime = ServiceCaller.GetCurrentUTCDateTime();
                // A server time equal to DateTime.MinValue counts as live, and so does an
                // exception in the catch below, so any failure leads to the regular endpoints.
                IsProductionAPIsLive = serverDateTime == DateTime.MinValue || serverDateTime >= productionLiveUTCDate;
            }
            catch (Exception ex)
            {
                errorMessage = ex.ToString();
                IsProductionAPIsLive = true;
            }
            // Side effect: updates the shared flag that SetAppPropertiesFromSession persists on
            // sleep.
            IsProductionLive = IsProductionAPIsLive;
            return IsProductionAPIsLive;
        }
        /// <summary>
        /// Sets SelectedDataCenter and both URLs. "US" selects the US set, and any other value,
        /// including null, selects the EU set.
        /// </summary>
        public static void SetEndpointsForEUAndUS(String dataCentre)
        {
            string errorMessage = string.Empty;
            try
            {
                UserSession.SelectedDataCenter = dataCentre;
                if (dataCentre == "US")
                {
                    // Live URLs are assigned first, but both branches below replace them on every
                    // normal path; they stay only through the catch block.
                    UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USServiceLiveURL;
                    UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USBaseLiveURL;
                    // Because RequiredIOSApprovalCheck returns the negation of IsProductionLive,
                    // this reads as IsProductionLive or the server-time check, and
                    // short-circuiting means the server is queried only when production is not yet
                    // live. For example, with IsProductionLive false and a server time before the
                    // cutoff, both sides are false, so the approval URLs are chosen and the flag
                    // stays false.
                    if (!RequiredIOSApprovalCheck(ref errorMessage) || AreProductionEndpointsLive(ref errorMessage))
                    {
                        UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USServiceURL;
                        UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USBaseURL;
                    }
                    else
                    {
                        UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USApprovalServiceURL;
                        UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USApprovalBaseURL;
                    }
                }
                else
                {
                    UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUServiceLiveURL;
                    UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUBaseLiveURL;
                    // Same selection as the US branch, using the EU URL set.
                    if (!RequiredIOSApprovalCheck(ref errorMessage) || AreProductionEndpointsLive(ref errorMessage))
                    {
                        UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUServiceURL;
                        UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUBaseURL;
                    }
                    else
                    {
                        UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUApprovalServiceURL;
                        UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUApprovalBaseURL;
                    }
                }
            }
            catch (Exception)
            {
                // On any failure, falls back to the live URLs for the requested centre, using the
                // same US versus other split as above.
                if (dataCentre == "US")
                {
                    UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USServiceLiveURL;
                    UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.USBaseLiveURL;
                }
                else
                {
                    UserSession.DataCenterUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUServiceLiveURL;
                    UserSession.BaseServiceUrl = CalbeNex.Common.TelnotraSettings.ServicesURl.EUBaseLiveURL;
                }
            }
        }
        #endregion
    }
}
