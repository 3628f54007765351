/*
 * Runs the sign-in screen: it holds the entered credentials, the data center label and the
 * temporary-password fields, and its commands are created on first read. PerformLogin builds a
 * LoginRequest from either the typed fields or the credentials kept in secure storage for
 * biometrics. It adds an MFA remembered-device check, calls the host service and, on success,
 * fills App.UserSession. It then sends the user to an MFA page or to PerformPostLoginActivities,
 * which saves the remember and biometric settings and picks the next page. On iOS,
 * LoadTouchIdDetailAsync can show a biometric prompt through GetValueFromSecureStorage, which sets
 * IsFromTouchFaceLogin before calling PerformLogin. IsBusy and IsFromTouchFaceLogin are shared
 * across these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class LoginPageViewModel : BaseLoginViewModel
    {
        /// <summary>
        /// Chooses the credential source in PerformLogin: true sends UserNameFaceId/PasswordFaceId,
        /// false validates and sends the typed UserName/Password. It becomes true only after a
        /// successful biometric check in GetValueFromSecureStorage, and it is reset on a failed
        /// prompt, a failed login and before the login that follows a password reset.
        /// </summary>
        bool IsFromTouchFaceLogin = false;
        /// <summary>
        /// Backing fields for the temporary-password form and for the data center label shown on
        /// the page.
        /// </summary>
        private string _currentPassword;
        private string _location;
        private string _newPassword;
        private string _confirmNewPassword;
        /// <summary>
        /// Maps the selected data center to a label: exactly "US" gives "United States", and any
        /// other value, null included, gives "Europe". On tablets the container gets a top margin
        /// of -40, which moves it up. The remembered user and the biometric state are loaded last.
        /// </summary>
        public LoginPageViewModel()
        {
            try
            {
                if (App.UserSession.SelectedDataCenter == "US")
                {
                    Location = "United States";
                }
                else
                {
                    Location = "Europe";
                }

                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    TabletBaseStackLayoutContainerMargin = new Thickness(0, -40, 0, 0);
                }
                LoadTouchIdDetailAsync();
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// A null from the binding is ignored, so the field keeps its last value. An empty string
        /// is stored, which makes ValidatResetPassword report the current password as missing.
        /// </summary>
        public string CurrentPassword
        {
            get
            {
                return _currentPassword;
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _currentPassword, value);
                }
            }
        }
        /// <summary>
        /// Null or empty values are dropped, so the label keeps what the constructor set.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _location, value);
                }
            }
        }
        public string NewPassword
        {
            get
            {
                return _newPassword;
            }
            set
            {
                // Null is ignored here too, while empty input clears the new password so that
                // validation sees the cleared entry.
                if (value != null)
                {
                    SetProperty(ref _newPassword, value);
                }
            }
        }
        /// <summary>
        /// Follows the same null rule as the other password fields. ValidatResetPassword checks
        /// only that this value is not empty.
        /// </summary>
        public string ConfirmNewPassword
        {
            get
            {
                return _confirmNewPassword;
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _confirmNewPassword, value);
                }
            }
        }

        /// <summary>
        /// Created on the first read and cached afterwards. No canExecute delegate is given, so the
        /// command can run at any time. Any exception from PerformLogin goes to the handler, which
        /// logs it and returns. The virtual setter lets another command take the cached one's
        /// place.
        /// </summary>
        private Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand _loginCommand;
        public virtual Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand LoginCommand
        {
            get
            {
                return _loginCommand ?? (_loginCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(PerformLogin, null, (a) =>
                {
                    LoggerService.LogException(a);
                    return;
                }));
            }
            set
            {
                _loginCommand = value;
            }
        }

        /// <summary>
        /// Like the other plain commands below, it is built on the first read around a private
        /// handler, and the setter replaces the cached instance.
        /// </summary>
        private ICommand _ssoLoginCommand;
        public virtual ICommand SSOLoginCommand
        {
            get
            {
                return _ssoLoginCommand ?? (_ssoLoginCommand = new Command(HandleSSOLogin));
            }
            set
            {
                _ssoLoginCommand = value;
            }
        }
        private ICommand _clearUserNameCommand;
        public virtual ICommand ClearUserNameCommand
        {
            get
            {
                return _clearUserNameCommand ?? (_clearUserNameCommand = new Command(HandleClearUserName));
            }
            set
            {
                _clearUserNameCommand = value;
            }
        }

        private ICommand _clearPasswordCommand;
        public virtual ICommand ClearPasswordCommand
        {
            get
            {
                return _clearPasswordCommand ?? (_clearPasswordCommand = new Command(HandleClearPassword));
            }
            set
            {
                _clearPasswordCommand = value;
            }
        }

        private ICommand _continueResetCommand;
        public ICommand ContinueResetCommand
        {
            get
            {
                return _continueResetCommand ?? (_continueResetCommand = new Command(ResetTempPassword));
            }
            set
            {
                _continueResetCommand = value;
            }
        }

        private ICommand _forgotCommand;
        public ICommand ForgotCommand
        {
            get
            {
                return _forgotCommand ?? (_forgotCommand = new Command(ForgotPasswordHanlde));
            }
            set
            {
                _forgotCommand = value;
            }
        }
        private ICommand _openPasswordPolicyCommand;
        public ICommand OpenPasswordPolicyCommand
        {
            get
            {
                return _openPasswordPolicyCommand ?? (_openPasswordPolicyCommand = new Command(OpenPasswordPolicyHandle));
            }
            set
            {
                _openPasswordPolicyCommand = value;
            }
        }
        private ICommand _closePasswordPopUpCommand;
        public ICommand ClosePasswordPopUpCommand
        {
            get
            {
                return _closePasswordPopUpCommand ?? (_closePasswordPopUpCommand = new Command(HidePasswordPolcyHandle));
            }
            set
            {
                _closePasswordPopUpCommand = value;
            }
        }
        /// <summary>
        /// Runs the same PerformLogin as LoginCommand, but its canExecute returns false while
        /// IsBusy is set. No exception handler is passed, unlike LoginCommand.
        /// </summary>
        private Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand _continueTempResetCommand;
        public virtual Xamarin.CommunityToolkit.ObjectModel.IAsyncCommand ContinueTempResetCommand
        {
            get
            {
                return _continueTempResetCommand ?? (_continueTempResetCommand = new Xamarin.CommunityToolkit.ObjectModel.AsyncCommand(PerformLogin, (_) => !IsBusy));
            }
            set
            {
                _continueTempResetCommand = value;
            }
        }

        private ICommand _selectDataCenterCommand;
        public ICommand SelectDataCenterCommand
        {
            get
            {
                return _selectDataCenterCommand ?? (_selectDataCenterCommand = new Command(SelectDataCenter));
            }
            set
            {
                _selectDataCenterCommand = value;
            }
        }

        private ICommand _backToLoginPageCommand;
        public ICommand BackToLoginPageCommand
        {
            get
            {
                return _backToLoginPageCommand ?? (_backToLoginPageCommand = new Command(GoBackLogin));
            }
            set
            {
                _backToLoginPageCommand = value;
            }
        }


        /// <summary>
        /// Clears the inherited Password field. The handler below clears UserName in the same way.
        /// </summary>
        private void HandleClearPassword()
        {
            try
            {
                Password = string.Empty;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private void HandleClearUserName()
        {
            try
            {
                UserName = string.Empty;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Replaces the whole MainPage with an SSO page bound to a new SsoLoginPageViewModel. The
        /// current view model is therefore no longer the binding context, and no navigation stack
        /// leads back to it.
        /// </summary>
        private void HandleSSOLogin()
        {
            try
            {
                Application.Current.MainPage = new SsoLoginPage
                {
                    BindingContext = new SsoLoginPageViewModel()
                };
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// On the first run, when there is no "RememberedUser" key, it writes an empty remembered
        /// user to the properties, the session and UserName, sets IsRemember to true by default and
        /// saves. On later runs it restores the stored name. IsRemember is then true only when that
        /// name is not empty, so a stored "" gives false.
        /// </summary>
        async Task LoadTouchIdDetailAsync()
        {
            if (!Application.Current.Properties.ContainsKey("RememberedUser"))
            {
                IsRemember = true;
                Application.Current.Properties["RememberedUser"] = App.UserSession.RememberedUser = UserName = string.Empty;
                await Application.Current.SavePropertiesAsync();
            }
            else
            {
                var storage = App.UserSession;
                storage.RememberedUser = UserName = Application.Current.Properties["RememberedUser"].ToString();
                IsRemember = !string.IsNullOrEmpty(UserName);
            }
            // Biometric login is tried only on iOS, after a 100 ms wait. Both the inherited
            // IsTouchFaceId and the session flag must agree. The flag is compared ignoring case,
            // so "True" and "TRUE" pass but "1" does not.
            if (Device.RuntimePlatform == "iOS")
            {
                await Task.Delay(100);
                if (IsTouchFaceId && string.Equals(App.UserSession.IsEnabledTouchId, "true", StringComparison.OrdinalIgnoreCase))
                {
                    IsTouchId = IsTouchFaceId;
                    IsFromTouchFaceLogin = false;
                    GetValueFromSecureStorage();
                }
                else
                {
                    IsTouchId = false;
                }
            }
        }

        /// <summary>
        /// Reads the stored user name and password into UserNameFaceId and PasswordFaceId, then
        /// prompts with the FaceID or TouchID reason text, depending on the inherited
        /// authenticationType. When the prompt succeeds, IsFromTouchFaceLogin is set before
        /// PerformLogin is awaited, so the login sends the stored pair and skips field validation.
        /// IsBusy is cleared just before PerformLogin, which sets it again straight away.
        /// </summary>
        async Task GetValueFromSecureStorage()
        {
            try
            {
                IsBusy = true;
                UserNameFaceId = await SecureStorage.GetAsync("UserName");
                PasswordFaceId = await SecureStorage.GetAsync("Password");
                // The prompt is shown only when both a stored user name and a stored password
                // exist. Otherwise the busy state and the biometric flag are cleared.
                if (!string.IsNullOrEmpty(UserNameFaceId) && !string.IsNullOrEmpty(PasswordFaceId))
                {
                    var config = new Plugin.Fingerprint.Abstractions.AuthenticationRequestConfiguration(AppInfo.Name, authenticationType == Plugin.Fingerprint.Abstractions.AuthenticationType.Face ? FaceID : TouchID)
                    {
                        CancelTitle = "cancel"
                    };
                    var result = await Plugin.Fingerprint.CrossFingerprint.Current.AuthenticateAsync(config);

                    if (result.Authenticated)
                    {
                        IsBusy = false;
                        IsFromTouchFaceLogin = true;
                        await PerformLogin();
                    }
                    else
                    {
                        IsBusy = false;
                        IsFromTouchFaceLogin = false;
                    }
                }
                else
                {
                    IsBusy = false;
                    IsFromTouchFaceLogin = false;
                }
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// IsBusy is set first, and each exit path clears it: a validation failure, a failed
        /// response, an exception in the callback or the offline case. On a successful response it
        /// stays set until the page flow that follows.
        /// </summary>
        async Task PerformLogin()
        {
            IsBusy = true;
            if ("Android" == Device.RuntimePlatform)
                DependencyService.Get<Common.IKeyboardHelper>()?.HideKeyboard();

            var validationErrorMessage = string.Empty;
            var request = new LoginRequest();
            if (IsFromTouchFaceLogin)
            {
                request.EmailAddress = UserNameFaceId;
                request.Password = PasswordFaceId;
            }
            else
            {
                if (!ValidateUserNamePassword(out validationErrorMessage))
                {
                    DialogService.InfoDailog(validationErrorMessage, "Alert");
                    IsBusy = false;
                    return;
                }
                request.EmailAddress = UserName.Trim();
                request.Password = Password.Trim();
            }
            // Device footprint, push token and build version go with every request. The MFA check
            // gets the lowercase email, and IsValidMFACookieAsync compares it ignoring case.
            request.DeviceID = App.UserSession.SSODeviceFootprint;
            request.DeviceToken = App.DeviceToken;
            request.BuildVersionNo = AppInfo.Version.ToString();
            request.IsMFACookiePresent = await IsValidMFACookieAsync(request.EmailAddress.ToLower());
            await ServiceCaller.CallHostService<LoginRequest, LoginResponse>(request, "loginrequest", async (loginResponse) =>
            {
                try
                {
                    if (loginResponse.ResultSuccess)
                    {
                        App.UserSession.CurrentUserInfo = loginResponse;
                        App.UserSession.LoggedonUser = new UserInfo
                        {
                            UserCulture = loginResponse.UserCulture,
                            UserGUID = loginResponse.UserID,
                            UserName = loginResponse.EmailAddress,
                            FullName = loginResponse.FullName,
                            UserID = loginResponse.UserTypeID == (short)UserType.MOSAICUser ? loginResponse.ResourceID : loginResponse.ContactID,
                            ZCWUserID = Convert.ToInt32(loginResponse.ZCWUserID),
                            UserPreferredCNLanguageID = loginResponse.UserPreferredCNLanguageID,
                            UserPreferredLanguageID = loginResponse.PreferredLanguageID,
                            UserPreferredLanguageName = loginResponse.UserPreferredLanguageName,
                            UserPreferredTimeZoneID = Convert.ToInt32(loginResponse.UserPreferredTimeZone),
                            UserPreferredTimeZoneName = loginResponse.UserPreferredTimeZoneName,
                            UserType = loginResponse.UserTypeID,
                            UserProfileImageName = loginResponse.LoggedInUserProfileImageName
                        };
                        // EnrollmentComplete, DeviceInVallid and any status not listed fall
                        // through to default and go to the post-login steps. ChallengedSuccess
                        // opens the challenge page, and RequiredSetup opens enrollment behind a
                        // setup message page. Both pages get this view model.
                        if (loginResponse.MFADetails != null)
                        {
                            switch (loginResponse.MFADetails.AuthenticationStatus)
                            {
                                case AuthenticationStatus.EnrollmentComplete:
                                case AuthenticationStatus.DeviceInVallid:
                                default:
                                    await PerformPostLoginActivities();
                                    break;
                                case AuthenticationStatus.ChallengedSuccess:
                                    AppNavigationService.PresentAsNavigatableMainPage(new MFAChallangePageViewModel(this));
                                    break;
                                case AuthenticationStatus.RequiredSetup:
                                    AppNavigationService.PresentAsNavigatableMainPage(new MFAEnrollmentViewModel(this), new MFASetupMessagePageViewModel(), false);
                                    break;
                            }
                        }
                        else
                        {
                            await PerformPostLoginActivities();
                        }
                    }
                    else
                    {
                        // A failed login clears every saved credential: the session user name and
                        // password, the remembered user in both the session and the properties,
                        // and both secure storage entries. It also writes "false" for biometrics
                        // to the properties. The typed Password is cleared while UserName stays in
                        // its field, so the user can retype only the password.
                        IsBusy = false;
                        DialogService.ShowMessage(loginResponse);
                        IsFromTouchFaceLogin = false;
                        App.UserSession.IsEnabledTouchId = IsTouchId.ToString().ToLower();
                        Application.Current.Properties["IsEnabledTouchId"] = "false";
                        App.UserSession.UserName = string.Empty;
                        App.UserSession.Password = string.Empty;
                        App.UserSession.RememberUser = IsRemember;
                        App.UserSession.RememberedUser = string.Empty;
                        Application.Current.Properties["RememberedUser"] = string.Empty;
                        Password = string.Empty;
                        await SecureStorage.SetAsync("UserName", string.Empty);
                        await SecureStorage.SetAsync("Password", string.Empty);
                    }
                    // Saves the changes made to the application properties in either branch.
                    Application.Current.SavePropertiesAsync();
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex);
                    IsBusy = false;
                }
            });
            // When IsNotConnected is true after the call returns, busy is cleared here. Otherwise
            // the callback paths above handle it.
            if (IsNotConnected)
                IsBusy = false;
        }
        /// <summary>
        /// Sends the same TempPasswordChangeRequest as ResetTempPassword, but it has no busy guard
        /// and does not log in afterwards. On success it only copies NewPassword into Password and
        /// refreshes LoginCommand. The request is built before validation, so it holds the field
        /// values as they were at that moment.
        /// </summary>
        async void ResetPasswordHandle()
        {
            var validationErrorMessage = string.Empty;
            var request = new TempPasswordChangeRequest()
            {
                CurrentPassword = CurrentPassword,
                NewPassword = NewPassword,
                ConfirmNewPassword = ConfirmNewPassword,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            if (!ValidatResetPassword(out validationErrorMessage))
            {
                DialogService.InfoDailog(validationErrorMessage, "Alert");
                return;
            }

            await ServiceCaller.CallHostService<TempPasswordChangeRequest, TempPasswordChangeResponse>(request, "TempPasswordChangeRequest", (resetPasswordResponse) =>
             {
                 try
                 {
                     if (resetPasswordResponse.ResultSuccess)
                     {

                         DialogService.InfoDailog("Reset Password Successful", "Alert");
                         Password = NewPassword;
                         LoginCommand.RaiseCanExecuteChanged();
                     }
                     else
                     {
                         DialogService.ShowMessage(resetPasswordResponse);
                     }
                 }
                 catch (System.Exception ex)
                 {
                     LoggerService.LogException(ex);
                 }
             });
        }

        /// <summary>
        /// Writes only values that are not blank. A null or whitespace password leaves any stored
        /// password as it was, and the same holds for the user name.
        /// </summary>
        void SecureSotrageAsync(string userName, string password = null)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(userName))
                    SecureStorage.SetAsync("UserName", userName);

                if (!string.IsNullOrWhiteSpace(password))
                    SecureStorage.SetAsync("Password", password);
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Moves to the forgot-password flow and passes the typed UserName, untrimmed, to its view
        /// model.
        /// </summary>
        void ForgotPasswordHanlde()
        {
            try
            {
                AppNavigationService.PresentAsMainPage(new ForgotPasswordPageViewModel(UserName));
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Replaces MainPage with the data center picker. The constructor of a later
        /// LoginPageViewModel then reads the new choice to set Location.
        /// </summary>
        void SelectDataCenter()
        {
            try
            {
                Application.Current.MainPage = new SelectDataCentrePage
                {
                    BindingContext = new SelectDataCentrePageViewModel()
                };
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Shows a new LoginPage bound to this same instance, so the typed values, IsRemember and
        /// the biometric state are kept. The constructor does not run again, so Location is not
        /// recomputed.
        /// </summary>
        void GoBackLogin()
        {
            try
            {
                Application.Current.MainPage = new LoginPage
                {
                    BindingContext = this
                };
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Shows the password policy popup through the inherited IsPopUpActionVisible flag.
        /// HidePasswordPolcyHandle sets it back to false.
        /// </summary>
        void OpenPasswordPolicyHandle()
        {
            try
            {
                IsPopUpActionVisible = true;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        void HidePasswordPolcyHandle()
        {
            try
            {
                IsPopUpActionVisible = false;
            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The checks run in this order and the first failure wins: empty user name, empty
        /// password, then email format. Each message is looked up by key through CultureUtility. A
        /// user name of " " passes the empty check but has no '@', so it gets the email message.
        /// </summary>
        bool ValidateUserNamePassword(out string errorMessage)
        {
            if (string.IsNullOrEmpty(UserName))
            {
                errorMessage = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Please_provide_username");
                return false;
            }
            if (string.IsNullOrEmpty(Password))
            {
                errorMessage = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Please_Provide_Password");
                return false;
            }
            if (!IsValidEmail(UserName))
            {
                errorMessage = CalbeNex.Utilities.CultureUtility.GetResxNameByValue("Please_Provide_EmailID");
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }
        static bool IsValidEmail(string email)
        {
            string[] parts = email.Split('@');
            if (parts.Count() != 2)
                return false;
            if (parts[0].Length == 0 || parts[1].Length < 3)
                return false;
            if (!parts[1].Contains("."))
                return false;

            if (email.Contains(".."))
                return false;

            if (email.Contains(".@"))
                return false;

            if (email.Contains("@."))
                return false;

            if (email.Contains("._."))
                return false;

            if (email.EndsWith("."))
                return false;
            return true;
        }

        /// <summary>
        /// Checks only that each field is filled, in order: current, new, then confirm. The
        /// messages are fixed English strings, not resource lookups.
        /// </summary>
        bool ValidatResetPassword(out string errorMessage)
        {
            if (string.IsNullOrEmpty(CurrentPassword))
            {
                errorMessage = "Please provide your current password..";
                return false;
            }
            if (string.IsNullOrEmpty(NewPassword))
            {
                errorMessage = "Please provide new password..";
                return false;
            }
            if (string.IsNullOrEmpty(ConfirmNewPassword))
            {
                errorMessage = "Please re-enter new password..";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The MFA remembered-device record is reported as valid only when both stored entries
        /// exist, the stored user matches userName ignoring case, and the date parses exactly as
        /// "dd-MMM-yyyy" under en-US. The day count must be below 30, so 29.9 passes and 30.0
        /// fails. When the user does not match, the entries are kept. When the user matches but the
        /// date is unparsable or too old, both entries are removed.
        /// </summary>
        async Task<bool> IsValidMFACookieAsync(string userName)
        {
            var isValidCookie = false;
            var mfaUserCookie = await AppSecureStorage.ReadSecureStorage("MFARememberedUser");
            var mfaUserCookieDate = await AppSecureStorage.ReadSecureStorage("MFARememberedUserDATE");

            if (!string.IsNullOrEmpty(mfaUserCookie) && !string.IsNullOrEmpty(mfaUserCookieDate)
                && mfaUserCookie.ToLower() == userName.ToLower())
            {
                if (DateTime.TryParseExact(mfaUserCookieDate, "dd-MMM-yyyy",
                          new System.Globalization.CultureInfo("en-US"),
                          System.Globalization.DateTimeStyles.None, out DateTime value))
                {
                    // The en-US parsed date is used. It is the day the device was remembered, so
                    // the result counts as valid for less than 30 days after it.
                    isValidCookie = (DateTime.Now - value).TotalDays < 30;
                }
                //Delete cookie if invalid
                if (!isValidCookie)
                {
                    AppSecureStorage.RemoveSecureStorage("MFARememberedUser");
                    AppSecureStorage.RemoveSecureStorage("MFARememberedUserDATE");
                }
            }
            return isValidCookie;
        }

        /// <summary>
        /// Saves the session settings and then picks the next page. isFromMFAEnrollment is passed
        /// only to NormalLoginFlow. The remember and biometric choices are written to both
        /// App.UserSession and the application properties.
        /// </summary>
        public async Task PerformPostLoginActivities(bool isFromMFAEnrollment = false)
        {
            try
            {
                App.UserSession.LoginBySSOUS = "false";
                // Remembered user is stored only when remember is on.
                App.UserSession.RememberedUser = IsRemember ? UserName : string.Empty;
                App.UserSession.RememberUser = IsRemember;
                Application.Current.Properties["RememberedUser"] = App.UserSession.RememberedUser;

                App.UserSession.IsEnabledTouchId = IsTouchId.ToString().ToLower();
                // With biometrics on, the typed pair is stored only when both values are
                // non-empty. After a biometric login with an empty Password field, the stored pair
                // is left as it was. With biometrics off, both secure entries are removed.
                if (IsTouchId)
                {
                    Application.Current.Properties["IsEnabledTouchId"] = App.UserSession.IsEnabledTouchId;
                    if (!string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(UserName))
                    {
                        await SecureStorage.SetAsync("UserName", UserName);
                        await SecureStorage.SetAsync("Password", Password);
                    }
                }
                else
                {
                    SecureStorage.Remove("Password");
                    SecureStorage.Remove("UserName");
                    Application.Current.Properties["IsEnabledTouchId"] = App.UserSession.IsEnabledTouchId;
                }
                App.UserSession.RememberUser = IsRemember;
                Application.Current.Properties["RememberedUser"] = App.UserSession.RememberedUser;

                Application.Current.SavePropertiesAsync();

                // The routes are checked in this order, and only the first that matches runs:
                // first-time users go to the reset page bound to this instance, then MFA
                // enrollment for new users, then role selection for consolidated users with
                // mapping history, and otherwise the normal flow. A user with both FirstTime and
                // ShowMFAEnrollmentForNewUser sees only the reset page.
                if (App.UserSession.CurrentUserInfo.FirstTime)
                {
                    Application.Current.MainPage = new ResetPasswordPage
                    {
                        BindingContext = this
                    };
                    IsBusy = false;
                }
                else if (App.UserSession.CurrentUserInfo.MFADetails != null && App.UserSession.CurrentUserInfo.MFADetails.ShowMFAEnrollmentForNewUser)
                {
                    StartMFAEnrollmentForNewUser();
                }
                else if (App.UserSession.CurrentUserInfo.IsConsolidated && App.UserSession.CurrentUserInfo.UserDataMappingHistoryLst.Count > 0)
                {
                    SelectCustomRole(App.UserSession.CurrentUserInfo.UserDataMappingHistoryLst, App.UserSession.CurrentUserInfo.ZCWUserID);
                }
                else
                {
                    NormalLoginFlow(null, isFromMFAEnrollment);
                }

            }
            catch (System.Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// On success it replaces the session's MFADetails with the returned ones and opens the
        /// same enrollment and setup message pages as the RequiredSetup branch of PerformLogin.
        /// </summary>
        private void StartMFAEnrollmentForNewUser()
        {
            // Not awaited. A failed result shows its message and clears IsBusy.
            ServiceCaller.CallHostService<MFAEnrollmentMessageForNewUserRequest, MFAEnrollmentMessageForNewUserResponse>(new MFAEnrollmentMessageForNewUserRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser
            }, "MFAEnrollmentMessageForNewUserRequest", (r) =>
            {
                try
                {
                    if (r.ResultSuccess)
                    {
                        App.UserSession.CurrentUserInfo.MFADetails = r.MFADetails;
                        AppNavigationService.PresentAsNavigatableMainPage(new MFAEnrollmentViewModel(this), new MFASetupMessagePageViewModel(), false);
                    }
                    else
                    {
                        IsBusy = false;
                        DialogService.ShowMessage(r);
                    }
                }
                catch (System.Exception ex)
                {
                    LoggerService.LogException(ex);
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// The IsBusy check at the start stops a second submission while one is running. Validation
        /// happens before IsBusy is set, so a rejected form leaves the page usable. The request
        /// holds the field values as they were before validation.
        /// </summary>
        void ResetTempPassword()
        {
            try
            {
                if (IsBusy) return;

                var validationErrorMessage = string.Empty;
                var request = new TempPasswordChangeRequest()
                {
                    CurrentPassword = CurrentPassword,
                    NewPassword = NewPassword,
                    ConfirmNewPassword = ConfirmNewPassword,
                    LoggedonUser = App.UserSession.LoggedonUser
                };

                if (!ValidatResetPassword(out validationErrorMessage))
                {
                    DialogService.InfoDailog(validationErrorMessage, "Alert");
                    return;
                }

                IsBusy = true;
                // The call is not awaited, so the method continues to the IsNotConnected check
                // below without waiting for the callback. The finally block clears IsBusy once the
                // callback ends, including after the awaited PerformLogin on the success path.
                ServiceCaller.CallHostService<TempPasswordChangeRequest, TempPasswordChangeResponse>(request, "TempPasswordChangeRequest", async (r) =>
                 {
                     try
                     {
                         if (r.ResultSuccess)
                         {
                             DialogService.InfoDailog("Reset Password Successful", "Alert");
                             Password = NewPassword;
                             // Logs in straight away with the new password, so the user does not
                             // type it again. The biometric flag is cleared so the typed
                             // credentials are sent.
                             IsFromTouchFaceLogin = false;
                             await PerformLogin();
                         }
                         else
                         {
                             DialogService.ShowMessage(r);
                         }
                     }
                     catch (System.Exception ex)
                     {
                         LoggerService.LogException(ex);
                     }
                     finally
                     {
                         IsBusy = false;
                     }
                 });
                // When offline, the service callback does not run, so busy is cleared here.
                if (IsNotConnected)
                    IsBusy = false;
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }
    }
}
