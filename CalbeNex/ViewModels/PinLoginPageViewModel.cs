/*
 * Runs the PIN login screen. On iOS the constructor may start a biometric prompt; if it succeeds,
 * the saved PIN is read from secure storage and passed to CallLoginPinRequest. The commands clear
 * the entered PIN, switch to the e-mail and password login page, open data-centre selection, or
 * reset the PIN. A reset asks for confirmation and sends a RemoveRegistrationRequest keyed by the
 * session's device footprint. It then calls GetDeviceRegisteredDetail and moves to the PIN
 * registration page. UsePinLogin keeps a PIN-login flag for each data centre, stored in both the
 * session and the application property store.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;
using Plugin.DeviceInfo;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace CalbeNex.ViewModels
{
    public class PinLoginPageViewModel : BaseLoginViewModel
    {

        #region Fields
        bool _usePinLogin;
        ICommand _clearPinValueCommand;
        ICommand _loginWithCommand;
        ICommand _selectDataCenterCommand;
        IAsyncCommand _forgotPinCommand;
        #endregion

        #region Protiers
        /// <summary>
        /// The key is chosen by the selected data centre. For any data centre other than "US" or
        /// "EU", only the backing field changes. This setter never calls SavePropertiesAsync, so
        /// the written property is not saved by it.
        /// </summary>
        public bool UsePinLogin
        {
            get => _usePinLogin;
            set
            {
                if (App.UserSession.SelectedDataCenter == "US")
                {
                    Application.Current.Properties["DossierLoginByPinUS"] = value;
                    // Convert.ToString on a bool gives "True" or "False", which
                    // CheckDeviceRegistered later reads back with Convert.ToBoolean.
                    App.UserSession.DossierLoginByPinUS = Convert.ToString(value);
                }
                else if (App.UserSession.SelectedDataCenter=="EU")
                {
                    Application.Current.Properties["DossierLoginByPinEU"] = value;
                    App.UserSession.DossierLoginByPinEU = Convert.ToString(value);
                }

                SetProperty(ref _usePinLogin, value);
            }
        }
        #endregion

        /// <summary>
        /// Acts only on iOS, and only when no biometric prompt is already running
        /// (_touchIdProcessExecuting is false). IsTouchId is set and the saved-PIN flow starts only
        /// if face or touch authentication is available and the session's IsEnabledTouchId equals
        /// "true" in any letter case. Other such cases set IsTouchId to false. On other platforms
        /// nothing is changed.
        /// </summary>
        public PinLoginPageViewModel()
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    if (!_touchIdProcessExecuting)
                    {
                        if (IsTouchFaceId)
                        {
                            if (string.Equals(App.UserSession.IsEnabledTouchId, "true", StringComparison.OrdinalIgnoreCase))
                            {
                                IsTouchId = IsTouchFaceId;
                                // The returned task is not awaited, so the constructor returns
                                // before the prompt finishes. Exceptions raised inside are handled
                                // by that method's own catch.
                                GetValueFromSecureStorage();
                            }
                            else
                            {
                                IsTouchId = false;
                            }
                        }
                        else
                        {
                            IsTouchId = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        #region Commands
        /// <summary>
        /// Each command is created on first read and cached in its field; the setter replaces the
        /// cached instance.
        /// </summary>
        public ICommand ClearPinValueCommand
        {
            get => _clearPinValueCommand ?? (_clearPinValueCommand = new Command(ExecuteClearPinValue));
            set => _clearPinValueCommand = value;
        }

        public ICommand LoginWithCommand
        {
            get => _loginWithCommand ?? (_loginWithCommand = new Command(LoginWith));
            set => _loginWithCommand = value;
        }

        public ICommand SelectDataCenterCommand
        {
            get => _selectDataCenterCommand ?? (_selectDataCenterCommand = new Command(SelectDataCenter));
            set => _selectDataCenterCommand = value;
        }



        public IAsyncCommand ForgotPinCommand
        {
            get => _forgotPinCommand ?? (_forgotPinCommand = new AsyncCommand(RemoveRegistrationCode));
            set => _forgotPinCommand = value;
        }
        #endregion

        #region Private Methods
        void ExecuteClearPinValue()
        {
            try
            {
                PinValue = string.Empty;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Turns biometric login off in the session and the view model, sets
        /// PinFromEmailPasswordScreen in both, then makes the login page the main page. The
        /// IsEnabledTouchId change is written only to the session, not to the property store.
        /// </summary>
        void LoginWith()
        {
            try
            {
                App.UserSession.IsEnabledTouchId = "false";
                IsTouchId = false;
	            PinFromEmailPasswordScreen = true;
	            App.UserSession.PinFromEmailPasswordScreen = true;
                AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                Application.Current.Properties["SelectLoginType"] = App.UserSession.SelectLoginType;
                Application.Current.Properties["LoginByPin"] = App.UserSession.LoginByPin;
                // Not awaited; the save of SelectLoginType and LoginByPin finishes in the
                // background.
                Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        void SelectDataCenter()
        {
            try
            {
                // Passes "true" here, while the registration page's data-centre command passes
                // "false".
                SetLoginPinProeprties("true");
                AppNavigationService.PresentAsMainPage(new SelectDataCentrePageViewModel());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// IsBusy is raised before the dialog. The callback's result is true when the user
        /// confirms: cancelling clears IsBusy, and confirming sends the removal request for this
        /// device footprint.
        /// </summary>
        async Task RemoveRegistrationCode()
        {
            try
            {
                IsBusy = true;
                await DialogService.ConfirmDailog(CultureUtility.GetResxNameByValue("Pin_login_reset_que"), CultureUtility.GetResxNameByValue("Reset_PIN"), CultureUtility.GetResxNameByValue("Confirm"), CultureUtility.GetResxNameByValue("Cancel"), afterHideCallback: result =>
                {
                    if (result)
                    {
                        RemoveRegistrationRequest removeRegistrationRequest = new RemoveRegistrationRequest { DeviceFootPrint = App.UserSession.SSODeviceFootprint };
                        IsBusy = true;
                        ServiceCaller.CallHostService<RemoveRegistrationRequest, RemoveRegistrationResponse>(removeRegistrationRequest, "RemoveRegistrationRequest",
                        response =>
                        {
                            if (response.ResultSuccess)
                            {
                                CheckDeviceRegistered();
                                IsBusy = false;
                            }
                            else
                            {
                                DialogService.ShowMessage(response);
                            }
                            IsBusy = false;
                        });
                    }
                    else

                        IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// The registration result r is not used. Once the lookup calls back, UsePinLogin is
        /// reloaded from the session string for the current data centre. Assigning it also writes
        /// the value back to the property store, and the registration page is then presented.
        /// Convert.ToBoolean treats null as false and accepts "True" or "False" in any case.
        /// </summary>
        void CheckDeviceRegistered()
        {
            try
            {
                GetDeviceRegisteredDetail((r) =>
                {
                    if (App.UserSession.SelectedDataCenter == "US")
                    {
                        UsePinLogin = Convert.ToBoolean(App.UserSession.DossierLoginByPinUS);
                    }
                    else if (App.UserSession.SelectedDataCenter == "EU")
                    {
                        UsePinLogin = Convert.ToBoolean(App.UserSession.DossierLoginByPinEU);
                    }

                    try
                    {
                        AppNavigationService.PresentAsMainPage(new PinRegistrationPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the PIN stored under "Pin". If it is missing, empty or shorter than four
        /// characters, IsBusy is cleared and no prompt is shown. Otherwise _touchIdProcessExecuting
        /// is set while the prompt is up, so the constructor skips starting a second flow. It is
        /// cleared on success, failure or exception.
        /// </summary>
        async Task GetValueFromSecureStorage()
        {
            try
            {
                IsBusy = true;
                string userPinFaceId = await SecureStorage.GetAsync("Pin");
                if (!string.IsNullOrEmpty(userPinFaceId))
                {
                    if (userPinFaceId.Length >= 4)
                    {
                        _touchIdProcessExecuting = true;
                        // The prompt's reason text is FaceID when authenticationType is Face, and
                        // TouchID for any other type.
                        AuthenticationRequestConfiguration authConfig = new AuthenticationRequestConfiguration(
                           AppInfo.Name, authenticationType == AuthenticationType.Face ? FaceID : TouchID)
                        {
                            CancelTitle = "Cancel"
                        };

                        var result = await CrossFingerprint.Current.AuthenticateAsync(authConfig);
                        if (result.Authenticated)
                        {
                            // _loginByTouchId is set and IsBusy cleared before the stored PIN is
                            // handed to CallLoginPinRequest.
                            _loginByTouchId = true;
                            _touchIdProcessExecuting = false;
                            IsBusy = false;
                            await CallLoginPinRequest(userPinFaceId);
                        }
                        else
                        {
                            _touchIdProcessExecuting = false;
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    IsBusy = false;
                }
                
            }
            catch (Exception ex)
            {
                // Resetting both flags here lets a later constructor start the biometric flow
                // again after an error.
                _touchIdProcessExecuting = false;
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
