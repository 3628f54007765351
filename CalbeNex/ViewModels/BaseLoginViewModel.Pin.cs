using System;
using System.Threading.Tasks;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// PIN sign-in shared by the PIN login and PIN registration pages: the typed PIN, the stored
    /// PIN flags, the device registration check and the PIN login request.
    /// </summary>
    public partial class BaseLoginViewModel
    {
        #region Fields
        private string _pinValue;
        private bool _pinFromEmailPasswordScreen;
        #endregion

        #region Properties
        /// <summary>
        /// The PIN typed on the PIN login page; the page has no login button, so four digits sign
        /// in.
        /// </summary>
        public string PinValue
        {
            get => _pinValue;
            set
            {
                SetProperty(ref _pinValue, value);
                if (!string.IsNullOrEmpty(value) && value.Length == 4)
                    CallLoginPinRequest(value);
            }
        }

        public bool PinFromEmailPasswordScreen
        {
            get => _pinFromEmailPasswordScreen;
            set => SetProperty(ref _pinFromEmailPasswordScreen, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the PIN login flags ("true" or "false") in the session and the app properties.
        /// </summary>
        protected void SetLoginPinProeprties(string value)
        {
            try
            {
                // The general flag is set for any data centre; the per-centre flags below are set
                // only for "US" or "EU".
                App.UserSession.LoginByPin = value;
                Application.Current.Properties["LoginByPin"] = value;

                if (App.UserSession.SelectedDataCenter == "US")
                {
                    App.UserSession.DossierLoginByPinUS = value;
                    Application.Current.Properties["DossierLoginByPinUS"] = value;
                    App.UserSession.LoginByPinUS = value;
                    // The property key is spelled "LobinByPinUS", so code reading it must use this
                    // exact key.
                    Application.Current.Properties["LobinByPinUS"] = value;
                }
                else if (App.UserSession.SelectedDataCenter == "EU")
                {
                    App.UserSession.DossierLoginByPinEU = value;
                    Application.Current.Properties["DossierLoginByPinEU"] = value;
                    App.UserSession.LoginByPinEU = value;
                    // The property key is spelled "LobinByPinEU", so code reading it must use this
                    // exact key.
                    Application.Current.Properties["LobinByPinEU"] = value;
                }
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Asks the host whether this device, identified by its SSO device footprint, is
        /// registered for PIN login and passes the answer to the callback.
        /// </summary>
        protected void GetDeviceRegisteredDetail(Action<bool> afterResultCallback)
        {
            try
            {
                var request = new DeviceRegisteredRequest
                {
                    DeviceFootPrint = App.UserSession.SSODeviceFootprint,
                    BuildVersionNo = AppInfo.Version.ToString()
                };
                ServiceCaller.CallHostService<DeviceRegisteredRequest, DeviceRegisteredResponse>(request, "DeviceRegisteredRequest", r =>
                {
                    if (!r.ResultSuccess)
                        DialogService.ShowMessage(r);
                    afterResultCallback(r.ResultSuccess && r.IsDeviceRegistered);
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Signs in with the PIN on this registered device and continues as a normal login.
        /// </summary>
        protected async Task CallLoginPinRequest(string pin)
        {
            try
            {
                IsBusy = true;
                var request = new LoginPinRequest
                {
                    Pin = pin,
                    DeviceFootPrint = App.UserSession.SSODeviceFootprint,
                    DeviceID = App.UserSession.SSODeviceFootprint,
                    DeviceToken = App.DeviceToken,
                    BuildVersionNo = AppInfo.Version.ToString()
                };
                await ServiceCaller.CallHostService<LoginPinRequest, LoginResponse>(request, "LoginPinRequest", loginResponse =>
                {
                    try
                    {
                        if (loginResponse.ResultSuccess)
                        {
                            App.UserSession.CurrentUserInfo = loginResponse;
                            NormalLoginFlow(loginResponse);
                        }
                        else
                        {
                            IsBusy = false;
                            PinValue = string.Empty;
                            DialogService.ShowMessage(loginResponse);
                        }
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        LoggerService.LogException(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
