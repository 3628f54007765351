using System;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Plugin.DeviceInfo;
using CalbeNex.CoreServices;

namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Registration page view model that, unlike PinRegistrationPageViewModel, sets the PIN login
    /// flags itself and has no data-centre command.
    /// </summary>
    public class PINRegistrationPageViewModel : BaseLoginViewModel
    {
        #region Fields
        string registrationCode;
        bool isToggle;
        double buttonOpacity;
        ICommand completeRegisterationCommand;
        #endregion

        #region Properties
        public string RegistrationCode
         
        {
            get { return registrationCode; }
            // Null or empty values are dropped, so a failed response keeps the "Generating..."
            // placeholder.
            set { if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref registrationCode, value);
                }
                }
        }



        public bool IsToggle
        {
            get => isToggle;
            set
            {
                // Sets the field directly, so no change notification is raised for IsToggle; only
                // the button opacity notifies the view.
                isToggle = value;
                ButtonOpacity = value ? 1 : 0.5d;
            }
        }


        public double ButtonOpacity
        {
            get => buttonOpacity;
            set => SetProperty(ref buttonOpacity, value);
        }
        #endregion

        #region Constructor
        public PINRegistrationPageViewModel()
        {
            try
            {
                RegistrationCode = "Generating...";
                CompleteRegisterPinLogin();
                IsToggle = false;
                ButtonOpacity = 0.5;
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Commands
        public ICommand CompleteRegisterationCommand
        {
            get => completeRegisterationCommand ?? (completeRegisterationCommand = new Command(() =>
            {
                if (IsToggle)
                {
                    RedirecttoLoginPIN();
                }
            }));
            set => completeRegisterationCommand = value;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// A registered device goes to PIN login and an unregistered one to e-mail login, with the
        /// login type persisted; a user already signed in goes to the security page either way.
        /// </summary>
        void RedirecttoLoginPIN()
        {
            try
            {
                IsBusy = true;

                GetDeviceRegisteredDetail((r) =>
                {
                    if (r)
                    {
                        App.UserSession.SelectLoginType = "false";
                        Application.Current.Properties["SelectLoginType"] = "false";

                        if (!App.IsUSerLoggedIn)
                        {
                            AppNavigationService.PresentAsMainPage(new PinLoginPageViewModel());
                        }
                        else
                        {
                            AppNavigationService.PresentAsMainPage(new SecurityPageViewModel());
                        }
                    }
                    else
                    {
                        App.UserSession.SelectLoginType = "true";
                        Application.Current.Properties["SelectLoginType"] = "true";

                        if (!App.IsUSerLoggedIn){
                            AppNavigationService.PresentAsMainPage(new LoginPageViewModel()); 
                        } else {
                            AppNavigationService.PresentAsMainPage(new SecurityPageViewModel());
                        } 
                    }
                    // Not awaited, so navigation can finish before the properties are saved.
                    Application.Current.SavePropertiesAsync();
                    IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }

        /// <summary>
        /// Saves the device identity, turns biometric sign-in off, requests a registration code and
        /// on success turns PIN login on for the selected data centre.
        /// </summary>
        void CompleteRegisterPinLogin()
        {
            try
            {
                IsBusy = true;

                RegistrationCodeRequest regCodeRequest = new RegistrationCodeRequest();
                regCodeRequest.DeviceFootPrint = App.UserSession.SSODeviceFootprint;
                // The request's MacAddress field is filled with the plugin's device id.
                regCodeRequest.MacAddress = CrossDeviceInfo.Current.Id;
                regCodeRequest.DeviceType = CrossDeviceInfo.Current.Platform.ToString();
                App.UserSession.MacAddress = CrossDeviceInfo.Current.Id;
                App.UserSession.DeviceType = CrossDeviceInfo.Current.Platform.ToString();
                Application.Current.Properties["SSODeviceFootprint"] = App.UserSession.SSODeviceFootprint;
                Application.Current.Properties["MacAddress"] = App.UserSession.MacAddress;
                Application.Current.Properties["DeviceType"] = App.UserSession.DeviceType;
                //Initialized FaceID true/false
                Application.Current.Properties["IsEnabledTouchId"] = false;
                App.UserSession.IsEnabledTouchId = "False";

                // Saved before the request, so these values persist even if it fails.
                Application.Current.SavePropertiesAsync();
                ServiceCaller.CallHostService<RegistrationCodeRequest, RegistrationCodeResponse>(regCodeRequest, "RegistrationCodeRequest",
                r =>
                {
                    if (r.ResultSuccess)
                    {
                        RegistrationCode = r.RegistrationCode;

                        // The general flag is set for any data centre; the per-centre flags below
                        // are set only for "US" or "EU".
                        App.UserSession.LoginByPin = "true";
                        Application.Current.Properties["LoginByPin"] = "true";

                        if (App.UserSession.SelectedDataCenter == "US")
                        {
                            App.UserSession.DossierLoginByPinUS = "true";
                            Application.Current.Properties["DossierLoginByPinUS"] = "true";
                            App.UserSession.LoginByPinUS = "true";
                            // The property key is spelled "LobinByPinUS", so code reading it must
                            // use this exact key.
                            Application.Current.Properties["LobinByPinUS"] = "true";
                        }
                        else if (App.UserSession.SelectedDataCenter == "EU")
                        {
                            App.UserSession.DossierLoginByPinEU = "true";
                            Application.Current.Properties["DossierLoginByPinEU"] = "true";
                            App.UserSession.LoginByPinEU = "true";
                            // The property key is spelled "LobinByPinEU", so code reading it must
                            // use this exact key.
                            Application.Current.Properties["LobinByPinEU"] = "true";
                        }
                    }         
                    else
                    {
                        DialogService.ShowMessage(r);
                    }
                    IsBusy = false;
                    Application.Current.SavePropertiesAsync();
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion
    }
}
