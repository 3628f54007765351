/*
 * Runs single sign-on login for a UPN the user types into SsoUserName. SsoGetDetailCommand first
 * looks for a pipe-delimited record under "sso-details" in secure storage. It reuses that record
 * when it matches the user, the app version and the production flag; otherwise it asks
 * "SSOUserConfigurationRequest" for the configuration and caches the reply. The record's fields go
 * to SSOLoginCallback, which authenticates through IAuthenticationService and checks the returned
 * username claim against the cached UPN. On a match, LoginSSOAuth0 sends the claims and device
 * data to "SSOLoginRequest" and saves session state. The remember flag and remembered UPN are
 * copied into App.UserSession as they change, and two other commands switch to the password login
 * or data-centre pages.
 */
using IdentityModel.OidcClient;
using Plugin.DeviceInfo;
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Common.Interfaces;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SsoLoginPageViewModel : BaseLoginViewModel
    {
        /// <summary>
        /// Holds the username claim from the latest authentication; it is read only inside
        /// SSOLoginCallback.
        /// </summary>
        private Claim _auth0Response;
        private string _ssoUserName;
        private bool _isRememberSso;

        private IAsyncCommand _ssoGetDetailCommand;
        private ICommand _clearSSOCommand;
        private ICommand _loginWithCommand;
        private ICommand _selectDataCenterCommand;

        public string SsoUserName
        {
            get => _ssoUserName;
            set
            {
                // SetProperty assigns the field and raises PropertyChanged for SsoUserName when
                // the value changes.
                SetProperty(ref _ssoUserName, value, nameof(SsoUserName));
                // While remember is on, every edit is copied to the session at once, so the
                // remembered UPN follows typing, not just successful logins.
                if (IsRememberSso)
                {
                    App.UserSession.RememberedSSO = _ssoUserName;

                }
            }
        }

        public bool IsRememberSso
        {
            get => _isRememberSso;
            set
            {
                SetProperty(ref _isRememberSso, value, nameof(IsRememberSso));
                // The session flag follows every assignment. Turning it off also wipes the
                // remembered UPN, so turning it back on stores nothing until SsoUserName next
                // changes.
                App.UserSession.IsRememberSSO = value;
                if (!_isRememberSso)
                    App.UserSession.RememberedSSO = string.Empty;
            }
        }

        /// <summary>
        /// The UPN part taken from the username claim, which is compared with the cached UPN.
        /// </summary>
        private string _ssoClaimUser = string.Empty;

        public SsoLoginPageViewModel()
        {
            try
            {
                // Restores the remembered UPN only when the session says the last login used SSO,
                // comparing "true" without regard to case. SsoUserName is set before
                // IsRememberSso, so at that moment the remember flag is still false and the name
                // setter does not write back to the session.
                if (!(string.IsNullOrEmpty(App.UserSession.LoginBySSOUS)) && App.UserSession.LoginBySSOUS.ToLower() == "true")
                {
                    SsoUserName = App.UserSession.IsRememberSSO ? App.UserSession.RememberedSSO : string.Empty;
                    IsRememberSso = App.UserSession.IsRememberSSO;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        public IAsyncCommand SsoGetDetailCommand
        {
            get
            {
                // Created once and cached; any exception that escapes LoginSSOHandleAsync is
                // logged by the command.
                return _ssoGetDetailCommand ?? (
                    _ssoGetDetailCommand = new AsyncCommand(
                          LoginSSOHandleAsync,
                          onException: ex =>
                          {
                              LoggerService.LogException(ex);
                          }
                    )
                );
            }
            set
            {
                _ssoGetDetailCommand = value;
            }
        }

        public ICommand ClearSSOCommand
        {
            get
            {
                return _clearSSOCommand ?? (
                    _clearSSOCommand = new Command(
                          ClearSSO
                    )
                );
            }
            set
            {
                _clearSSOCommand = value;
            }
        }
        public ICommand LoginWithCommand
        {
            get
            {
                return _loginWithCommand ?? (
                    _loginWithCommand = new Command(
                          LoginWith
                    )
                );
            }
            set
            {
                _loginWithCommand = value;
            }
        }
        public ICommand SelectDataCenterCommand
        {
            get
            {
                return _selectDataCenterCommand ?? (
                    _selectDataCenterCommand = new Command(
                          SelectDataCenter
                    ));
            }
            set
            {
                _selectDataCenterCommand = value;
            }
        }
        private void ClearSSO()
        {
            try
            {
                // Goes through the property setter, so with remember on the remembered UPN in the
                // session is cleared too.
                SsoUserName = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private void LoginWith()
        {
            try
            {
                // Replaces the main page with the password login page; this view model is not
                // kept.
                AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        private void SelectDataCenter()
        {
            try
            {
                AppNavigationService.PresentAsMainPage(new SelectDataCentrePageViewModel());

            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Checks only that the UPN is not empty; any text passes, and the error text comes from
        /// resources.
        /// </summary>
        private bool ValidateSSOUsername(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(SsoUserName))
            {
                errorMessage = CultureUtility.GetResxNameByValue("Invalid Email/Upn.", false);
                return false;
            }
            return true;
        }
        private async Task LoginSSOHandleAsync()
        {
            try
            {
                var errorMessage = string.Empty;
                if (ValidateSSOUsername(out errorMessage) && !string.IsNullOrEmpty(SsoUserName))
                {
                    IsBusy = true;

                    // The record holds six pipe-separated fields as written below: UPN, domain,
                    // client id, authentication type, app version and production flag. If nothing
                    // is stored, ssoKeys stays empty and the service is called.
                    var ssoData = await AppSecureStorage.ReadSecureStorage("sso-details");
                    string[] ssoKeys = new string[] { };
                    if (!string.IsNullOrEmpty(ssoData))
                        ssoKeys = ssoData.Split('|');

                    // validation - sso already received and value has appversion and uo available, then skip
                    if (ssoKeys.Length > 1
                        && !string.IsNullOrEmpty(ssoKeys[0]) && ssoKeys[0].ToLower() == SsoUserName.ToLower()
                        && !string.IsNullOrEmpty(ssoKeys[1]) && !string.IsNullOrEmpty(ssoKeys[2])
                        && !string.IsNullOrEmpty(ssoKeys[3]) && ssoKeys[4] == AppSecureStorage.CurrentAppVersion
                        && !string.IsNullOrEmpty(ssoKeys[5]) && App.IsProductionLive.ToString().ToLower() == ssoKeys[5].ToLower())
                    {
                        // Fast path. The cached record is for the same UPN (ignoring case), has a
                        // domain, client id and authentication type, and was written by the
                        // current app version for the same production setting. For example, a
                        // record written by an older version fails the version test and falls
                        // through to the service call.
                        await SSOLoginCallback(ssoKeys);
                        return;
                    }

                    // remove keychain data if not matching alone
                    if (ssoKeys.Length > 1)
                        AppSecureStorage.RemoveSecureStorage("sso-details");

                    // Asks for configuration by UPN and the current build version.
                    var ssoUserConfigurationRequest = new SSOUserConfigurationRequest
                    {
                        Upn = SsoUserName,
                        BuildVersionNo = Xamarin.Essentials.AppInfo.Version.ToString()
                    };

                    // On success, the reply is cached in secure storage before anything else. If
                    // IsAuth0 is set, login continues; otherwise LoginBySSOUS becomes "false" and
                    // busy is cleared without signing in.
                    await ServiceCaller.CallHostService<SSOUserConfigurationRequest, SSOUserConfigurationResponse>(
                        ssoUserConfigurationRequest,
                        "SSOUserConfigurationRequest",
                        async (response) =>
                        {
                            try
                            {
                                if (response.ResultSuccess)
                                {
                                    // Save In secureStorage
                                    await AppSecureStorage.WriteSecureStorage(
                                        "sso-details", 
                                        $"{response.Upn}|" +
                                        $"{response.Domain}|" +
                                        $"{response.SSOClientID}|" +
                                        $"{response.AuthenticationType}|" +
                                        $"{AppSecureStorage.CurrentAppVersion}|" +
                                        $"{App.IsProductionLive}");
                                    if (response.SSOClientConfiguration.IsAuth0)
                                    {
                                        // Re-reading the stored record hands SSOLoginCallback
                                        // exactly the cached fields, with the reply's UPN at index
                                        // 0.
                                        ssoData = await AppSecureStorage.ReadSecureStorage("sso-details");
                                        ssoKeys = ssoData.Split('|');
                                        await SSOLoginCallback(ssoKeys);
                                        // Set after SSOLoginCallback returns, whether or not that
                                        // login succeeded.
                                        Application.Current.Properties["LoginBySSOUS"] = "true";
                                    }
                                    else
                                    {
                                        Application.Current.Properties["LoginBySSOUS"] = "false";
                                        IsBusy = false;
                                    }
                                    
                                }
                                else
                                {
                                    DialogService.ShowMessage(response, "Alert");
                                    IsBusy = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure in the reply handler drops the cached record, so the
                                // next attempt asks the service again.
                                IsBusy = false;
                                AppSecureStorage.RemoveSecureStorage("sso-details");
                                LoggerService.LogException(ex);
                            }
                                             
                            // Runs after the success, failure and caught-exception branches,
                            // saving the Application.Current.Properties changes made above.
                            await App.Current.SavePropertiesAsync();
                        });
                }
                else
                    DialogService.InfoDailog(errorMessage, "Alert");
            }
            catch (Exception)
            { 
                // Resets busy and drops the cached record; the exception is not logged here.
                IsBusy = false;
                AppSecureStorage.RemoveSecureStorage("sso-details");
            }
        }
        /// <summary>
        /// Authenticates with the cached fields, then looks up the username claim by type, ignoring
        /// case. The third pipe-separated part of its value must equal keys[0] ignoring case; for
        /// example, "p|q|u@x" gives "u@x". A mismatch or a missing claim shows a dialog whose OK
        /// button logs the user out.
        /// </summary>
        private async Task SSOLoginCallback(string[] keys)
        {
            try
            {

                // Busy is cleared before the sign-in screen appears; LoginSSOAuth0 sets it again.
                IsBusy = false;
                // call okta/auth0 signinAsync
                var authenticationService = DependencyService.Get<IAuthenticationService>();
                var userAuth0 = await authenticationService.AuthenticateAsync(keys);
                if (userAuth0.Auth0Response.IsError)
                {
                    // An authentication error is shown and the method returns without logging out.
                    DialogService.InfoDailog("", userAuth0.Auth0Response.Error);
                    return;
                }

                _auth0Response = userAuth0.Auth0Response.User.Claims.Where(x => x.Type.Equals("https://velvanix.autho.com/username", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (_auth0Response != null)
                {
                    string claimValue = Convert.ToString(_auth0Response.Value);
                    _ssoClaimUser = claimValue.Split('|')[2];
                    if (_ssoClaimUser.Equals(keys[0].ToLower(), StringComparison.OrdinalIgnoreCase))
                    {
                        // replace with claim data(if okta/auth0) and call login/callback
                        await LoginSSOAuth0(userAuth0, keys);

                    }
                    else
                    {
                        await DialogService.ShowSingleButtonConfirmationMessage(CultureUtility.GetResxNameByValue("UPN_Mismatch_Error", false), "Alert",
                                      CultureUtility.GetResxNameByValue("Btn_OK", false), () => {
                                          IsBusy = false;
                                          authenticationService.AuthLogOut();
                                      });
                    }
                }
                else
                {
                    await DialogService.ShowSingleButtonConfirmationMessage(CultureUtility.GetResxNameByValue("UPN_Claim_NotFound_Error", false), "Alert",
                                      CultureUtility.GetResxNameByValue("Btn_OK", false), () => {
                                          IsBusy = false;
                                          authenticationService.AuthLogOut();
                                      });
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Saves the remember choice, makes sure a device footprint exists, then sends the UPN,
        /// claims, provider and device data to the service. On success it records the SSO login and
        /// picks the role-selection or normal flow; on failure it clears the stored password-login
        /// details.
        /// </summary>
        private async Task LoginSSOAuth0(SSOLoginResponse userAuth0, string[] keys)
        {
            try
            {
                IsBusy = true;
                var ssoLoginRequest = new SSOLoginRequest();
                App.UserSession.IsRememberSSO = IsRememberSso;
                App.UserSession.RememberedSSO = SsoUserName;

                // The footprint is created once and reused, because it is written only when the
                // key is missing. It comes from the session value if set, otherwise from a SHA-1
                // hash of the device id joined with the current time in long-time format.
                if (Application.Current.Properties.ContainsKey("SSODeviceFootprint") == false)
                    Application.Current.Properties["SSODeviceFootprint"] = !string.IsNullOrEmpty(App.UserSession.SSODeviceFootprint) ? App.UserSession.SSODeviceFootprint : CalbeNex.Services.CommonService.CalculateSha1Hash(CrossDeviceInfo.Current.Id + ": " + DateTime.Now.ToString("T"));


                // keys[3] is the cached authentication type. Claim carries every claim as a JSON
                // array of Type/Value pairs.
                ssoLoginRequest.Upn = keys[0].ToLower();
                ssoLoginRequest.Claim = Newtonsoft.Json.JsonConvert.SerializeObject(userAuth0.Auth0Response.User.Claims.Select(x => new { x.Type, x.Value }));
                ssoLoginRequest.Provider = keys[3];
                ssoLoginRequest.DeviceID = (string)Application.Current.Properties["SSODeviceFootprint"];
                ssoLoginRequest.DeviceToken = App.DeviceToken;
                ssoLoginRequest.BuildVersionNo = Xamarin.Essentials.AppInfo.Version.ToString();

                await ServiceCaller.CallHostService<SSOLoginRequest, LoginResponse>(ssoLoginRequest,
                     "SSOLoginRequest",
                         async (response) =>
                         {
                             if (response.ResultSuccess)
                             {
                                 App.UserSession.CurrentUserInfo = response;
                                 CultureUtility.currentCulture = null;
                                 App.UserSession.LoginBySSOUS = "true";
                                 // The SSO flag, authentication type and UPN are kept in app
                                 // properties so the next launch can start in SSO mode.
                                 Application.Current.Properties["LoginBySSOUS"] = "true";
                                 Application.Current.Properties["LoginBySSOAuthType"] = keys[3]; // save authtype
                                 Application.Current.Properties["RememberedSSO"] = SsoUserName;
                                 Application.Current.SavePropertiesAsync();
                                 App.UserSession.LoginBySSOAuthType = keys[3];
                                 App.UserSession.CurrentUserInfo = response;

                                 // A consolidated account with mapping history sets the locale
                                 // from its preferred language, then goes to role selection; every
                                 // other account takes the normal flow.
                                 if (response.IsConsolidated && response.UserDataMappingHistoryLst.Count > 0)
                                 {
                                     // get language
                                     CultureUtility.currentCulture = null;
                                     CalbeNex.Services.CommonService.SetLanguageLocale(response.PreferredLanguageID);

                                     // select custom role flow
                                     SelectCustomRole(response.UserDataMappingHistoryLst, response.ZCWUserID);
                                 }
                                 else
                                 {
                                     NormalLoginFlow(response);
                                 }
                             }
                             else
                             {
                                 DialogService.ShowMessage(response);
                                 // The session touch-id value follows IsTouchId, while the stored
                                 // property is forced to "false".
                                 App.UserSession.IsEnabledTouchId = IsTouchId.ToString().ToLower();
                                 Application.Current.Properties["IsEnabledTouchId"] = "false";
                                 Application.Current.Properties["Password"] = "";
                                 Application.Current.Properties["UserName"] = "";
                                 App.UserSession.UserName = "";
                                 App.UserSession.Password = "";
                                 App.UserSession.RememberUser = IsRemember;
                                 App.UserSession.RememberedUser = "";
                                 Application.Current.Properties["RememberedUser"] = string.Empty;
                                 Password = "";
                             }
                             Application.Current.SavePropertiesAsync();
                             // Cleared after either branch.
                             IsBusy = false;
                         });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
