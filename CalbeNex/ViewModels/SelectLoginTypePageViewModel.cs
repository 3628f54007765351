/*
 * Lets the user pick a login method or go back to data centre selection, opens the matching page
 * and records that a method was picked.
 */
using System;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.Models;
using CalbeNex.Utilities;
using CalbeNex.Views;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class SelectLoginTypePageViewModel : BaseLoginViewModel
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectLoginTypePageViewModel()
        {
            try
            {
                // Both commands are created once, here. The login-type command passes its string
                // parameter straight to SelectLoginType.
                SelectLoginTypeCommand = new Command<string>(type => { SelectLoginType(type); });
                SelectDataCenterCommand = new Command(SelectDataCenter);
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }
        #endregion Constructor
        public Command<string> SelectLoginTypeCommand { get; set; }
        public ICommand SelectDataCenterCommand { get; set; }

        #region Private Methods

        private void SelectDataCenter()
        {
            try
            {
                AppNavigationService.PresentAsMainPage(new SelectDataCentrePageViewModel());
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        private void SelectLoginType(string logintype)
        {
            try
            {
                // Marks the choice as made; the data centre page checks this flag and then skips
                // this chooser.
                App.UserSession.SelectLoginType = "false";

                // The comparison is made on the lowercased value, so "LoginSSO" and "loginsso"
                // match alike. A null type throws, is only logged, and no page opens.
                if (logintype.ToLower() == "loginsso")
                {
                    // SSO sets MainPage directly; PIN opens the device registration and every
                    // other value the normal login page, through the navigation service.
                    Application.Current.MainPage = new SsoLoginPage { BindingContext = new SsoLoginPageViewModel() };
                }
                else if (logintype.ToLower() == "loginpin")
                {
                    AppNavigationService.PresentAsMainPage(new PinRegistrationPageViewModel());
                }
                else
                {
                    AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                }
                
                // The flag is written to the app properties so the choice is kept across restarts;
                // the save is not awaited.
                Application.Current.Properties["SelectLoginType"] = App.UserSession.SelectLoginType;
                Application.Current.SavePropertiesAsync();
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }
        #endregion Private Methods
    }
}
