/*
 * Shared login logic for the login view models. NormalLoginFlow copies a login response into
 * App.UserSession and the persisted application properties. GetUserCommonDetails then either asks
 * about push notifications or continues straight away. From there, control passes through
 * callbacks: HandleDivisionsRequest, a division service call chosen by user type, the GDPR check,
 * DashboardPage, the notification counts and finally the main page. The constructor starts
 * LoadSettingAsync in the background; it fills the version text, makes sure an SSO device
 * footprint exists in secure storage and, on iOS, checks the store version and biometric
 * availability. Most state lives in App.UserSession, which other view models also read.
 */
using Plugin.DeviceInfo;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.LatestVersion;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Enums;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public partial class BaseLoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Biometric kind reported by the fingerprint plugin; TouchFaceIdCheck replaces it once
        /// availability is confirmed.
        /// </summary>
        protected AuthenticationType authenticationType = new AuthenticationType();
        /// <summary>
        /// Toggle texts that TouchFaceIdCheck chooses between: the Face ID text for face hardware,
        /// the Touch ID text for every other kind.
        /// </summary>
        private const string FaceIDLabel = "Enable Face ID";
        private const string TouchIDLabel = "Enable Touch ID";
        protected const string FaceID = "Face ID";
        protected const string TouchID = "Touch ID";
        /// <summary>
        /// Protected state for derived login view models; no method in this class reads or writes
        /// these fields.
        /// </summary>
        protected bool _loginByTouchId;
        protected bool _touchIdProcessExecuting;
        protected string SsoDevicesFootPrint;
        protected string UserNameFaceId;
        protected string PasswordFaceId;

        private bool _isNewAppVersionAvailableVisible;
        private bool _isTouchId;
        private string _version;
        private string _touchFaceIdlabel;
        private bool _isTouchFaceId;
        private SelectCustomeRolePageViewModel _selectCustomeRolveView;
        private ContentView _confirmPopUpContentView;
        private Thickness _popupMargin;
        private string _userName;
        private bool _isRemember;
        private string _password;
        private ICommand _pnSubscriptionConfirmCommand;
        private ICommand _pnSubscriptionCancelCommand;

        /// <summary>
        /// LoadSettingAsync is started and not awaited, so the object is returned before the
        /// version, footprint and biometric properties are set; those properties change later
        /// through their setters.
        /// </summary>
        public BaseLoginViewModel()
        {
            try
            {
                Task.Run(() => LoadSettingAsync());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        //All Public Properties
        public bool IsNewAppVersionAvailableVisible
        {
            get => _isNewAppVersionAvailableVisible;
            set => SetProperty(ref _isNewAppVersionAvailableVisible, value);
        }
        public bool IsTouchId
        {
            get => _isTouchId;
            set => SetProperty(ref _isTouchId, value);
        }
        public string Version
        {
            get => _version; set
            {
                _version = value;
            }
        }
        /// <summary>
        /// Null or empty values are ignored, so the label keeps its previous text.
        /// </summary>
        public string TouchFaceIdlabel
        {
            get => _touchFaceIdlabel;
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref _touchFaceIdlabel, value);
                }
            }
        }
        public bool IsTouchFaceId
        {
            get => _isTouchFaceId;
            set => SetProperty(ref _isTouchFaceId, value);
        }
        /// <summary>
        /// On first read this creates a role-selection view model from a null list. Assigning null
        /// is ignored, so the getter never returns null.
        /// </summary>
        public SelectCustomeRolePageViewModel SelectCustomeRoleView
        {
            get => _selectCustomeRolveView ?? (_selectCustomeRolveView = new SelectCustomeRolePageViewModel(null));
            set
            {
                if (value != null)
                {
                    SetProperty(ref _selectCustomeRolveView, value);
                }
            }
        }
        public ContentView ConfirmPopUpContentView
        {
            get => _confirmPopUpContentView;
            set => SetProperty(ref _confirmPopUpContentView, value);
        }
        public Thickness PopupMargin
        {
            get => _popupMargin;
            set
            {
                _popupMargin = value;
                SetProperty(ref _popupMargin, value);
            }
        }
        /// <summary>
        /// Null is ignored. While IsRemember is on, every change is also written to
        /// App.UserSession.RememberedUser, so the remembered name follows what is typed.
        /// </summary>
        public string UserName
        {
            get => _userName;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _userName, value);
                    if (IsRemember)
                    {
                        App.UserSession.RememberedUser = _userName;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the flag through to the session. Turning it off clears both the remembered name
        /// and the session user name; turning it on copies the current UserName into the session.
        /// </summary>
        public bool IsRemember
        {
            get => _isRemember;
            set
            {
                SetProperty(ref _isRemember, value);
                App.UserSession.RememberUser = value;
                if (!_isRemember)
                {
                    App.UserSession.RememberedUser = string.Empty;
                    App.UserSession.UserName = string.Empty;
                }
                else
                {
                    App.UserSession.UserName = UserName;
                }
            }
        }
        /// <summary>
        /// Null is ignored, so the previous password stays in place.
        /// </summary>
        public string Password
        {
            get => _password;
            set
            {
                if (value != null)
                {
                    SetProperty(ref _password, value);
                }
            }
        }
        /// <summary>
        /// Both popup commands can run only while IsBusy is false. The popup that binds them is
        /// built in GetUserCommonDetails.
        /// </summary>
        public ICommand PNSubscriptionConfirmCommand
        {
            get => _pnSubscriptionConfirmCommand ?? (_pnSubscriptionConfirmCommand =
                       new Command(_ => PNSubscriptionConfirm(), _ => !IsBusy));
            set => _pnSubscriptionConfirmCommand = value;
        }
        public ICommand PNSubscriptionCancelCommand
        {
            get => _pnSubscriptionCancelCommand ?? (_pnSubscriptionCancelCommand =
                       new Command(_ => PNSubscriptionCancel(), _ => !IsBusy));
            set => _pnSubscriptionCancelCommand = value;
        }


        //All Public methods
        public void NormalLoginFlow(LoginResponse loginResponse = null, bool isFromMFAEnrollment = false)
        {
            // With no response passed, the method uses the one already stored in the session.
            if (loginResponse == null)
            {
                loginResponse = App.UserSession.CurrentUserInfo;
            }

            // Restores the remember flag from the session; the IsRemember setter also rewrites the
            // session user names at this point.
            IsRemember = App.UserSession.RememberUser;
            // IsEnabledTouchId is stored as text. Only a case-insensitive "true" enables biometric
            // login, so null, empty or any other text gives false.
            IsTouchId = (!string.IsNullOrEmpty(App.UserSession.IsEnabledTouchId) && App.UserSession.IsEnabledTouchId.ToString().ToLower() == "true") ? true : false;
            // The cached culture is cleared here and again after the new language locale is
            // applied below.
            CultureUtility.currentCulture = null;
            // UserID depends on the user type: a Resource user with ResourceID 42 gets UserID 42
            // whatever its ContactID; every other type gets ContactID.
            var userInfo = new UserInfo
            {
                UserCulture = loginResponse.UserCulture,
                UserGUID = loginResponse.UserID,
                UserName = loginResponse.EmailAddress,
                FullName = loginResponse.FullName,
                UserID = loginResponse.UserTypeID == (int)UserType.Resource ? loginResponse.ResourceID : loginResponse.ContactID,
                MELBETOUserID = Convert.ToInt32(loginResponse.MELBETOUserID),
                UserPreferredCNLanguageID = loginResponse.UserPreferredCNLanguageID,
                UserPreferredLanguageID = loginResponse.PreferredLanguageID,
                UserPreferredLanguageName = loginResponse.UserPreferredLanguageName,
                UserPreferredTimeZoneID = Convert.ToInt32(loginResponse.UserPreferredTimeZone),
                UserPreferredTimeZoneName = loginResponse.UserPreferredTimeZoneName,
                UserType = loginResponse.UserTypeID,
                UserProfileImageName = loginResponse.LoggedInUserProfileImageName
            };

            // Persists the remembered name to application properties, or clears the name in both
            // the session and the properties when remembering is off.
            if (App.UserSession.RememberUser)
            {
                Application.Current.Properties["RememberedUser"] = App.UserSession.RememberedUser;
            }
            else
            {
                App.UserSession.RememberUser = IsRemember;
                App.UserSession.RememberedUser = "";
                Application.Current.Properties["RememberedUser"] = string.Empty;
            }

            // With biometric login on, the password goes to SecureStorage and is removed from
            // application properties, while the user name is kept in both the properties and the
            // session. SetAsync is started and not awaited.
            if (IsTouchId)
            {
                App.UserSession.IsEnabledTouchId = IsTouchId.ToString().ToLower();
                Application.Current.Properties["IsEnabledTouchId"] = App.UserSession.IsEnabledTouchId;
                if (!string.IsNullOrEmpty(Password))
                {
                    try
                    {
                        _ = SecureStorage.SetAsync("Password", Password);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                    Application.Current.Properties.Remove("Password");
                    App.UserSession.Password = Password;
                }
                if (!string.IsNullOrEmpty(UserName))
                {
                    Application.Current.Properties["UserName"] = UserName;
                    App.UserSession.UserName = UserName;
                }
            }
            else
            {
                // With biometric login off, only "false" is stored; any saved user name or
                // password is left as it is.
                App.UserSession.IsEnabledTouchId = IsTouchId.ToString().ToLower();
                Application.Current.Properties["IsEnabledTouchId"] = App.UserSession.IsEnabledTouchId;
            }

            // A missing subscription choice is stored here as "false". GetUserCommonDetails still
            // tests the raw nullable value on CurrentUserInfo to decide whether to ask the user.
            App.UserSession.IsSubscribed = loginResponse.IsSubscribed.HasValue ? (loginResponse.IsSubscribed.Value).ToString() : "false";
            // The session's user info and current response are replaced only here, after the
            // fallback above has read the earlier response.
            App.UserSession.LoggedonUser = userInfo;
            App.UserSession.CurrentUserInfo = loginResponse;
            App.UserSession.ServiceEmail = App.UserSession.CurrentUserInfo.ServiceCenterEmail;
            // The language locale is applied first, then the culture cache is cleared, then the
            // platform culture is set from the user's culture.
            CommonService.SetLanguageLocale(App.UserSession.LoggedonUser.UserPreferredLanguageID);
            CultureUtility.currentCulture = null;

            DependencyService.Get<ILocalization>().SetCulture(App.UserSession.LoggedonUser.UserCulture);
            // Continues the login chain; every later step runs from dialog or service callbacks.
            GetUserCommonDetails(isFromMFAEnrollment);
        }
        /// <summary>
        /// Asks about push notifications only when the server returned no subscription choice
        /// (IsSubscribed is null); otherwise it goes straight to HandleDivisionsRequest.
        /// </summary>
        private void GetUserCommonDetails(bool isFromMFAEnrollment = false)
        {
            IsBusy = true;
            try
            {
                if (App.UserSession.CurrentUserInfo.IsSubscribed == null)
                {
                    // With no device token, the user is told that notifications are off. Whichever
                    // button is chosen in the dialog, the flow then resumes with
                    // HandleDivisionsRequest.
                    if (string.IsNullOrEmpty(App.DeviceToken))
                    {
                        string message = CultureUtility.GetResxNameByValue("Disabled_Notification") + " " + CultureUtility.GetResxNameByValue("Device_Settings");
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            DialogService.ConfirmDailog(message, CultureUtility.GetResxNameByValue("Device_Settings"), CultureUtility.GetResxNameByValue("Btn_OK")
                                , CultureUtility.GetResxNameByValue("Btn_CANCEL"), (re) =>
                                {
                                    IsBusy = true;
                                    HandleDivisionsRequest();
                                });
                        });
                    }
                    else
                    {
                        try
                        {
                            // A Thickness built from one number applies to all sides: 30 on
                            // phones, and 160 in portrait or 200 in landscape on other devices.
                            if (Device.Idiom == TargetIdiom.Phone)
                            {
                                PopupMargin = 30;
                            }
                            else
                            {
                                PopupMargin = IsPortrait ? 160 : 200;
                            }
                            // Normally the consent popup is shown on this view model. After MFA
                            // enrollment it is placed on the view model of the top page in the
                            // navigation stack instead. If that page's binding context is not a
                            // BaseMFAViewModel, the question is skipped and treated as declined.
                            if (!isFromMFAEnrollment)
                            {
                                ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(string.Empty, CultureUtility.GetResxNameByValue("Confirm_PushNotification"), string.Empty, string.Empty, true, false, true)
                                {
                                    CloseButtonCommand = CloseButtonCommand,
                                    CancelButtonCommand = PNSubscriptionCancelCommand,
                                    OkButtonCommand = PNSubscriptionConfirmCommand
                                };
                                IsPNHandlingConfirmPopUpVisible = true;
                            }
                            else
                            {
                                var baseMFAView = Application.Current.MainPage.Navigation.NavigationStack.Last().BindingContext as BaseMFAViewModel;
                                if (baseMFAView != null)
                                {
                                    baseMFAView.ConfirmPopUpContentView = new TelnotraConfirmDiloagPopup(string.Empty, CultureUtility.GetResxNameByValue("Confirm_PushNotification"), string.Empty, string.Empty, true, false, true)
                                    {
                                        CloseButtonCommand = CloseButtonCommand,
                                        CancelButtonCommand = PNSubscriptionCancelCommand,
                                        OkButtonCommand = PNSubscriptionConfirmCommand
                                    };
                                    baseMFAView.IsPNHandlingConfirmPopUpVisible = true;
                                }
                                else
                                {
                                    PNSubscriptionCancel();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                        }
                        finally
                        {
                            // IsBusy is cleared once the popup is set up, because the popup's
                            // commands cannot run while the model is busy.
                            IsBusy = false;
                        }
                    }
                }
                else
                {
                    HandleDivisionsRequest();
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Routes by user type. Contacts and resources first load division dropdowns; partner
        /// contacts go straight to the GDPR check. Any other user type matches no branch, and the
        /// chain stops here.
        /// </summary>
        protected void HandleDivisionsRequest()
        {
            if (App.UserSession.LoggedonUser.UserType == (int)UserType.Contact)
            {
                GetDivisionsRequest();
            }
            else if (App.UserSession.LoggedonUser.UserType == (int)UserType.Resource)
            {
                GetResourceDivisionsRequest();
            }
            else if (App.UserSession.LoggedonUser.UserType == (int)UserType.PartnerContact)
            {
                CheckGDPRPendingAcknowldgement();
            }
        }
        /// <summary>
        /// Starts both secure-storage writes without awaiting them.
        /// </summary>
        private void SecureSotrageAsync(string userName = null, string password = null)
        {
            try
            {
                _ = SecureStorage.SetAsync("UserName", userName);
                _ = SecureStorage.SetAsync("Password", password);
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Clears and hides the consent popup, then opens role selection as the main page on the UI
        /// thread. The melbetoUserId argument is not read.
        /// </summary>
        protected void SelectCustomRole(System.Collections.Generic.List<UserDataMappingHistory> userDataMappingHistories, string melbetoUserId)
        {
            IsBusy = true;
            try
            {
                ConfirmPopUpContentView = new ContentView();
                IsPNHandlingConfirmPopUpVisible = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Navigation is queued to the UI thread. IsBusy is cleared in the finally
                    // block as soon as the navigation is queued, before the page appears.
                    AppNavigationService.PresentAsMainPage(new SelectCustomeRolePageViewModel(userDataMappingHistories));
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Availability is checked with alternative authentication not allowed. When biometrics are
        /// available, the label and IsTouchFaceId are set; otherwise IsTouchFaceId is set false and
        /// the label keeps its old text.
        /// </summary>
        protected async Task TouchFaceIdCheck()
        {
            try
            {
                if (await CrossFingerprint.Current.GetAvailabilityAsync(false) == FingerprintAvailability.Available)
                {
                    await CrossFingerprint.Current.GetAuthenticationTypeAsync();
                    authenticationType = await CrossFingerprint.Current.GetAuthenticationTypeAsync();
                    TouchFaceIdlabel = authenticationType == AuthenticationType.Face ? BaseLoginViewModel.FaceIDLabel : BaseLoginViewModel.TouchIDLabel;
                    IsTouchFaceId = true;
                }
                else
                {
                    IsTouchFaceId = false;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// If no stored footprint exists (null or whitespace), one is created as a SHA-1 hash of
        /// the device id and the current time of day. It is then saved, so later launches reuse the
        /// same value.
        /// </summary>
        private async Task GetValueSSODeviceFootPrintSecureStorage()
        {
            try
            {
                App.UserSession.SSODeviceFootprint = await SecureStorage.GetAsync("SSODeviceFootprint");
                if (string.IsNullOrWhiteSpace(App.UserSession.SSODeviceFootprint))
                {
                    App.UserSession.SSODeviceFootprint = CommonService.CalculateSha1Hash(CrossDeviceInfo.Current.Id + ": " + DateTime.Now.ToString("T"));
                    await SecureStorage.SetAsync("SSODeviceFootprint", App.UserSession.SSODeviceFootprint);
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// The result goes both to the bound property and to the session, so login pages created
        /// later in the session can copy it without checking again.
        /// </summary>
        private async Task GetLatestAppVersion()
        {
            try
            {
                App.UserSession.IsNewAppVersionVisible = IsNewAppVersionAvailableVisible = !(await CrossLatestVersion.Current.IsUsingLatestVersion());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex, false);
            }
        }
        /// <summary>
        /// The store version check runs only on iOS and only for the package name tested here. The
        /// first instance in a session starts the check; later instances copy the result stored in
        /// the session. The biometric check runs on iOS for every package.
        /// </summary>
        private async Task LoadSettingAsync()
        {
            // If AppInfo.Version is null, the text becomes "Version " with nothing after it.
            Version = "Version " + AppInfo.Version?.ToString();
            await Task.Run(() => GetValueSSODeviceFootPrintSecureStorage());

            if (Device.RuntimePlatform == Device.iOS)
            {
                //Added App version check
                if (!App.UserSession.IsNewAppVersionChecked && AppInfo.PackageName == "com.velvanix.melratec")
                {
                    _ = GetLatestAppVersion();
                    App.UserSession.IsNewAppVersionChecked = true;
                }
                else if (App.UserSession.IsNewAppVersionChecked && AppInfo.PackageName == "com.velvanix.melratec")
                {
                    IsNewAppVersionAvailableVisible = App.UserSession.IsNewAppVersionVisible;
                }
                await Task.Run(() => TouchFaceIdCheck());
            }
        }
        /// <summary>
        /// Loads the division dropdown items for a contact. Whether or not the call succeeds, the
        /// callback moves on to the GDPR check; a failure is first shown to the user.
        /// </summary>
        private void GetDivisionsRequest()
        {
            try
            {
                DivisionsRequest request = new DivisionsRequest
                {
                    ContactID = App.UserSession.LoggedonUser.UserID,
                    UserID = App.UserSession.LoggedonUser.UserGUID,
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<DivisionsRequest, CustomFieldDropdownsResponse>(request
                    , "GetDivisionsRequest", (divisionResponse) =>
                        {
                            try
                            {
                                if (divisionResponse.ResultSuccess)
                                {
                                    App.UserSession.CurrentUserInfo.DivisionDropDownItems = divisionResponse.DropDownItems;
                                    App.UserSession.CurrentUserInfo.DivisionDropDownItemCount = divisionResponse.DropDownItemCount;
                                }
                                else
                                {
                                    DialogService.ShowMessage(divisionResponse);
                                }
                                CheckGDPRPendingAcknowldgement();
                            }
                            catch (Exception ex)
                            {
                                LoggerService.LogException(ex);
                                IsBusy = false;
                            }
                        });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Check GDRP EULA / GDPREULAAccepted
        /// </summary>
        private void CheckGDPRPendingAcknowldgement()
        {
            // Only users on the EU data centre can be stopped here: they see the GDPR page when
            // the agreement type is the GDPR one and it has not been accepted. All other users go
            // to DashboardPage.
            if (App.UserSession.SelectedDataCenter == "EU")
            {
                if (!App.UserSession.CurrentUserInfo.GDPREULAAccepted && App.UserSession.CurrentUserInfo.EndUserLicenseAgreementTypeID == (int)EndUserLicenseAgreementType.GdprEula)
                {
                    AppNavigationService.PresentAsMainPage(new GDPRPageViewModel());
                }
                else
                {
                    DashboardPage();
                }
            }
            else
            {
                DashboardPage();
            }
        }
        /// <summary>
        /// Resources with a pending acknowledgement are sent to that page first. Otherwise
        /// notification counts are fetched, and the main page is shown from the callback.
        /// </summary>
        protected void DashboardPage()
        {
            IsBusy = true;
            try
            {
                if (App.UserSession.LoggedonUser.UserType == (int)UserType.Resource && App.UserSession.CurrentUserInfo.IsResourceAcknowledgementPending)
                {
                    AppNavigationService.PresentAsMainPage(new ResourceAcknowledgementPageViewModel());
                }
                else
                {
                    GetNotificationCounts((res) =>
                    {
                        try
                        {
                            App.IsUSerLoggedIn = true;
                            // A Resource user whose enrollment is not complete gets the main page,
                            // with the enrollment page then presented as a navigable page over it.
                            if (App.UserSession != null && App.UserSession.CurrentUserInfo != null && App.UserSession.CurrentUserInfo.UserTypeID == (int)UserType.Resource && !App.UserSession.CurrentUserInfo.IsEnrollmentCompleted)
                            {
                                AppNavigationService.PresentAsMainPage(new MainPageViewModel());
                                AppNavigationService.PresentAsNavigatableMainPage(new BaseEnrollmentPageViewModel());
                            }
                            else
                            {
                                AppNavigationService.PresentAsMainPage(new MainPageViewModel());
                            }

                        }
                        catch (Exception ex)
                        {
                            LoggerService.LogException(ex);
                            IsBusy = false;
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Resource version of GetDivisionsRequest: the request carries only the logged-on user,
        /// and the callback stores the same dropdown fields before the GDPR check.
        /// </summary>
        private void GetResourceDivisionsRequest()
        {
            try
            {
                RequestBase request = new RequestBase()
                {
                    LoggedonUser = App.UserSession.LoggedonUser
                };
                ServiceCaller.CallHostService<RequestBase, CustomFieldDropdownsResponse>(request, "GetResourceDivisionsRequest", (resourceDivisionResponse) =>
                {
                    try
                    {
                        if (resourceDivisionResponse.ResultSuccess)
                        {
                            App.UserSession.CurrentUserInfo.DivisionDropDownItems = resourceDivisionResponse.DropDownItems;
                            App.UserSession.CurrentUserInfo.DivisionDropDownItemCount = resourceDivisionResponse.DropDownItemCount;
                        }
                        else
                        {
                            DialogService.ShowMessage(resourceDivisionResponse);
                        }
                        CheckGDPRPendingAcknowldgement();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                        IsBusy = false;
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }
        private void GetNotificationCounts(Action<bool> afterResultCallback)
        {
            try
            {
                // A successful response is cached in App.AppData, so the service is called only
                // while that cache is still empty.
                if (App.AppData == null)
                {
                    NotificationRequest notificationRequest = new NotificationRequest
                    {
                        LoggedonUser = App.UserSession.LoggedonUser,
                        VendorId = App.UserSession.CurrentUserInfo.VendorID,
                        SupplierTypeID = App.UserSession.CurrentUserInfo.SupplierTypeID
                    };
                    ServiceCaller.CallHostService<NotificationRequest, NotificationResponse>(notificationRequest
                              , "GetNotificationsRequest", (notifyResponse) =>
                                  {
                                      try
                                      {
                                          if (notifyResponse.ResultSuccess)
                                          {
                                              App.AppData = notifyResponse;
                                              App.UserSession.NumberOfPendingEngagementsReview = notifyResponse.NumberOfPendingEngagementsReview;
                                          }
                                          else
                                          {
                                              DialogService.ShowMessage(notifyResponse);
                                          }
                                      }
                                      catch (Exception ex)
                                      {
                                          LoggerService.LogException(ex);
                                          IsBusy = false;
                                      }
                                      // Runs even after a failed response or an exception in the
                                      // handling above, passing on the response's success flag.
                                      afterResultCallback?.Invoke(notifyResponse.ResultSuccess);
                                  });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Records the refusal in the session and reports it through HandlePushSubribedMethod. When
        /// that returns, the popup is hidden and the chain resumes with HandleDivisionsRequest; the
        /// callback argument is not used.
        /// </summary>
        private void PNSubscriptionCancel()
        {
            try
            {
                App.UserSession.IsSubscribed = "false";
                CommonService.CommonFunction.HandlePushSubribedMethod(false, (re) =>
                {
                    IsPNHandlingConfirmPopUpVisible = false;
                    HandleDivisionsRequest();
                });
            }
            catch (Exception ex)
            {
                IsPNHandlingConfirmPopUpVisible = false;
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Same steps as PNSubscriptionCancel, but the subscription is set to true.
        /// </summary>
        private void PNSubscriptionConfirm()
        {
            try
            {
                App.UserSession.IsSubscribed = "true";
                CommonService.CommonFunction.HandlePushSubribedMethod(true, (re) =>
                 {
                     IsPNHandlingConfirmPopUpVisible = false;
                     HandleDivisionsRequest();
                 });
            }
            catch (Exception ex)
            {
                IsPNHandlingConfirmPopUpVisible = false;
                LoggerService.LogException(ex);
            }
        }
    }
}
