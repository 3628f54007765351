/*
 * Runs the PIN registration screen. The constructor at once requests a registration code for this
 * device and records the device id, platform and footprint in the session and the property store.
 * It also resets the touch-ID flag to false. While the request runs, the code shows
 * "Generating..."; a successful response replaces it and calls SetLoginPinProeprties("true"). The
 * confirm command does nothing until IsToggle is on. It then asks GetDeviceRegisteredDetail
 * whether the device is registered, and uses that answer with App.IsUSerLoggedIn to choose
 * SelectLoginType and the next page.
 */
using System;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Forms;
using Plugin.DeviceInfo;
using CalbeNex.CoreServices;

namespace CalbeNex.ViewModels
{
    public class PinRegistrationPageViewModel : BaseLoginViewModel
    {
        #region Fields
        string registrationCode;
        bool isToggle;
        double buttonOpacity;
        ICommand completeRegisterationCommand;
        ICommand _selectDataCenterCommand;
        #endregion

        #region Properties
        /// <summary>
        /// The setter ignores null or empty values. If a response carries no code, the previous
        /// text (at first "Generating...") stays shown.
        /// </summary>
        public string RegistrationCode
         
        {
            get { return registrationCode; }
            set { if (!string.IsNullOrEmpty(value))
                {
                    SetProperty(ref registrationCode, value);
                }
                }
        }



        /// <summary>
        /// IsToggle drives ButtonOpacity: 1 when on, 0.5 when off.
        /// </summary>
        public bool IsToggle
        {
            get => isToggle;
            set
            {
                SetProperty(ref isToggle, value);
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
        public PinRegistrationPageViewModel()
        {
            try
            {
                // The placeholder is set before the request starts, so a successful callback can
                // overwrite it.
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
            // The Command has no CanExecute, so the IsToggle check here is what stops registration
            // from completing before the toggle is on.
            get => completeRegisterationCommand ?? (completeRegisterationCommand = new Command(() =>
            {
                if (IsToggle)
                {
                    RedirecttoLoginPIN();
                }
            }));
            set => completeRegisterationCommand = value;
        }

       
        public ICommand SelectDataCenterCommand
        {
            get => _selectDataCenterCommand ?? (_selectDataCenterCommand = new Command(SelectDataCenter));
            set => _selectDataCenterCommand = value;
        }
        void SelectDataCenter()
        {
            try
            {
                // Passes "false", while the PIN login page's data-centre command passes "true".
                SetLoginPinProeprties("false");
                AppNavigationService.PresentAsMainPage(new SelectDataCentrePageViewModel());
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// If r is true (registered), SelectLoginType becomes "false" and the next page is the PIN
        /// login page. If r is false, SelectLoginType becomes "true" and the next page is the
        /// e-mail login page. In either case a signed-in user goes to the security page instead.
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

                        if (!App.IsUSerLoggedIn) {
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

                        if (!App.IsUSerLoggedIn) { 
                            AppNavigationService.PresentAsMainPage(new LoginPageViewModel()); 
                        } else {
                            AppNavigationService.PresentAsMainPage(new SecurityPageViewModel());
                        } 
                    }
                    // Not awaited. IsBusy is cleared after navigation has been requested.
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
        /// The device id from CrossDeviceInfo fills both MacAddress fields, and DeviceType is the
        /// platform enum's name.
        /// </summary>
        void CompleteRegisterPinLogin()
        {
            try
            {
                IsBusy = true;

                RegistrationCodeRequest regCodeRequest = new RegistrationCodeRequest();
                regCodeRequest.DeviceFootPrint = App.UserSession.SSODeviceFootprint;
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

                // Saved before the request, so the device details and the disabled touch-ID flag
                // are kept even if the request fails.
                Application.Current.SavePropertiesAsync();
                ServiceCaller.CallHostService<RegistrationCodeRequest, RegistrationCodeResponse>(regCodeRequest, "RegistrationCodeRequest",
                r =>
                {
                    if (r.ResultSuccess)
                    {
                        RegistrationCode = r.RegistrationCode;

                        SetLoginPinProeprties ("true");
                    }         
                    else
                    {
                        // On failure the code keeps its placeholder text. IsBusy is cleared and
                        // the property store is saved again on either outcome.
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
