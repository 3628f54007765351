/*
 * Logic for the forgot-password screen. It starts from a given user name, lets the user clear that
 * name or switch data centre, and on submit sends the name as the email address of a reset
 * request, then shows the service's reply. Because it derives from BaseLoginViewModel,
 * constructing it also starts that class's background settings load.
 */
using System;
using System.Windows.Input;
using CalbeNex.Models;
using CalbeNex.Services;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class ForgotPasswordPageViewModel : BaseLoginViewModel
    {
        private ICommand _selectDataCenterCommand;
        private ICommand _submitCommand;
        private ICommand _clearPasswordCommand;
        /// <summary>
        /// The three commands are created on first read; a value that is assigned replaces the
        /// cached one.
        /// </summary>
        public ICommand SelectDataCenterCommand
        {
            get => _selectDataCenterCommand ?? (_selectDataCenterCommand =
               new Command(SelectDataCenter));
            set => _selectDataCenterCommand = value;
        }
        public ICommand SubmitCommand
        {
            get => _submitCommand ?? (_submitCommand =
                new Command(SubmitMethod));
            set => _submitCommand = value;
        }
        public ICommand ClearPasswordCommand
        {
            get => _clearPasswordCommand ?? (_clearPasswordCommand =
                new Command(ClearPassword));
            set => _clearPasswordCommand = value;
        }
        /// <summary>
        /// The UserName setter ignores null, so a null argument leaves the name empty. On tablets,
        /// the layout container is moved up by 30.
        /// </summary>
        public ForgotPasswordPageViewModel(string username)
        {
            UserName = username;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                TabletBaseStackLayoutContainerMargin = new Thickness(0, -30, 0, 0);
            }
        }
        /// <summary>
        /// Clears the user name, not the password.
        /// </summary>
        private void ClearPassword()
        {
            UserName = string.Empty;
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
        private void SubmitMethod()
        {
            try
            {
                // A null or empty name stops here with a prompt, no request is made, and IsBusy is
                // left unchanged.
                if (string.IsNullOrEmpty(UserName))
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Please_provide_username"), string.Empty);
                    return;
                }
                IsBusy = true;
                ForgotRequest request = new ForgotRequest
                {
                    EmailAddress = UserName
                };
                // The callback clears IsBusy and shows the reply under an "Alert" title, whether
                // or not the request succeeded.
                ServiceCaller.CallHostService<ForgotRequest, ForgotResponse>(request, "ResetPasswordRequest", (r) =>
                {
                    IsBusy = false;
                    DialogService.ShowMessage(r, "Alert");
                });
            }
            catch (Exception ex)
            {
                LoggerService.LogException(ex);
            }
        }
    }
}
