/*
 * Drives the email-suppression screen. On construction it asks the host service for the logged-on
 * user's suppression details and copies the response into bindable properties. Its command asks
 * the host to lift the suppression. Both service calls share the base IsBusy flag as a gate, so a
 * second call is ignored until the first callback clears the flag in its finally block. After a
 * successful removal, a confirmation popup is placed in ConfirmPopUpContentView; its OK button
 * refreshes the flyout menu's suppression state and navigates back.
 */
using System;
using System.Windows.Input;
using CalbeNex.Common;
using CalbeNex.Models;
using CalbeNex.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class EmailSupressedPageViewModel : BaseDetailViewModel
    {
        private string _infoMessageEmail;
        public string InfoMessageEmail
        {
            get
            {
                return _infoMessageEmail;
            }
            set
            {
                SetProperty(ref _infoMessageEmail, value);
            }
        }

        private string _status;
        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetProperty(ref _status, value);
            }
        }

        private bool _isInfoMessageDisplay;
        public bool IsInfoMessageDisplay
        {
            get
            {
                return _isInfoMessageDisplay;
            }
            set
            {
                SetProperty(ref _isInfoMessageDisplay, value);
            }
        }

        private string _reason;
        public string Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                SetProperty(ref _reason, value);
            }
        }

        private bool _isEmailSupressed;
        public bool IsEmailSupressed
        {
            get
            {
                return _isEmailSupressed;
            }
            set
            {
                SetProperty(ref _isEmailSupressed, value);
            }
        }

        private bool _isEmailSupressedBtnVisible;
        public bool IsEmailSupressedBtnVisible
        {
            get
            {
                return _isEmailSupressedBtnVisible;
            }
            set
            {
                SetProperty(ref _isEmailSupressedBtnVisible, value);
            }
        }

        /// <summary>
        /// The getter creates an empty response on first read, so bindings to its members never
        /// meet null. The setter ignores null, so once a detail is loaded it can't be cleared, only
        /// replaced.
        /// </summary>
        private EmailSuppresionDetailsResponse _emailSuppressedDetail;
        public EmailSuppresionDetailsResponse EmailSuppressedDetail
        {
            get
            {
                return _emailSuppressedDetail ?? (_emailSuppressedDetail = new EmailSuppresionDetailsResponse());
            }
            set
            {
                if (value != null)
                {
                    SetProperty(ref _emailSuppressedDetail, value);
                }
            }
        }

        /// <summary>
        /// Holds the confirmation popup built after a successful removal. Any exception raised
        /// while setting it is logged instead of reaching the caller.
        /// </summary>
        private ContentView _confirmPopUpContentView;
        public ContentView ConfirmPopUpContentView
        {
            get
            {
                return _confirmPopUpContentView;
            }
            set
            {
                try
                {
                    SetProperty(ref _confirmPopUpContentView, value);
                }
                catch (Exception ex) { LoggerService.LogException(ex); }
            }
        }

        /// <summary>
        /// Starts the detail load during construction, so the page requests data as soon as it is
        /// created. Any exception is logged and construction never throws, but steps after the
        /// failing one, such as showing the hamburger icon, are then skipped.
        /// </summary>
        public EmailSupressedPageViewModel()
        {
            try
            {
                DetailPageHeader = CultureUtility.GetResxNameByValue("LBL_E-MAIL_SUPPRESSION");
                LoadEmailSupressedDetail();
                IsVisibleHamburgerIcon = true;
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

        ICommand _emailSupressedCommand;
        public ICommand EmailSupressedCommand
        {
            get
            {
                // Created once on first read and cached; the setter can swap in another command.
                // The lambda awaits nothing, so it runs EmailSupressedRemoveMethod directly and
                // logs anything it throws.
                return _emailSupressedCommand ?? (_emailSupressedCommand = new Command(async () =>
                {
                    try
                    {
                        EmailSupressedRemoveMethod();
                    }
                    catch (Exception ex) { LoggerService.LogException(ex); }
                }));
            }
            set
            {
                _emailSupressedCommand = value;
            }
        }

        /// <summary>
        /// Returns at once while another host call is in flight. IsBusy set here is cleared only in
        /// the callback's finally block, so the flag stays up until the host answers.
        /// </summary>
        private void LoadEmailSupressedDetail()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;

            var request = new EmailSuppresionDetailsRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "EmailSuppresionDetailsRequest", (EmailSuppresionDetailsResponse emailResponse) =>
            {
                try
                {
                    // Only a successful result updates the screen. On failure the properties keep
                    // their prior values and no message is shown, unlike the removal call, which
                    // shows one.
                    if (emailResponse.ResultSuccess)
                    {
                        EmailSuppressedDetail = emailResponse;
                        InfoMessageEmail = emailResponse.InfoMessage;
                        // True for any non-empty text: null or "" hides the message, while a
                        // single space still shows it.
                        IsInfoMessageDisplay = string.IsNullOrEmpty(emailResponse.InfoMessage) ? false : true;
                        IsEmailSupressed = emailResponse.IsEmailSuppressed;
                        IsEmailSupressedBtnVisible = emailResponse.IsSuppressionBtnVisible;
                        Status = emailResponse.Status;
                        Reason = emailResponse.Reason;
                    }
                }
                catch (Exception ex) { LoggerService.LogException(ex); }
                finally { IsBusy = false; }
            });
        }

        /// <summary>
        /// Uses the same IsBusy gate as the load, so removal can't start while details are still
        /// loading, and the reverse.
        /// </summary>
        private void EmailSupressedRemoveMethod()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            var request = new RemoveEmailSuppressionMobileRequest()
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "RemoveEmailSuppressionMobileRequest", async (RemoveEmailSuppressionMobileResponse emailRemovalResponse) =>
            {
                try
                {
                    if (emailRemovalResponse.ResultSuccess)
                    {
                        // Marks the popup visible, then wraps a new confirmation popup in a fresh
                        // ContentView. Its message is the localized text with every "{XX}"
                        // replaced by the current user's email address. The close button reuses
                        // the base CloseConfirmPopupCommand.
                        IsConfirmPopupVisible = true;
                        ConfirmPopUpContentView = new ContentView();
                        ConfirmPopUpContentView.Content = new Controls.TelnotraConfirmDiloagPopup(CultureUtility.GetResxNameByValue("LBL_Success"),
                           CultureUtility.GetResxNameByValue("Successfully_Removed_Message").Replace("{XX}", App.UserSession.CurrentUserInfo.EmailAddress),
                           CultureUtility.GetResxNameByValue("Continue"), string.Empty,
                           false, App.IsUSerLoggedIn, true, null)
                        {
                            CloseButtonCommand = CloseConfirmPopupCommand,
                            OkButtonCommand = new Command(() =>
                            {
                                try
                                {
                                    // The flyout menu is refreshed only when the flyout exists and
                                    // its binding context is a NavigationCommonViewModel with a
                                    // non-null LeftMenuItems. Navigation back runs whether or not
                                    // that refresh happened.
                                    if (App.RootPage != null && App.RootPage.Flyout != null)
                                    {
                                        NavigationCommonViewModel navigationCommonViewModel = App.RootPage.Flyout.BindingContext as NavigationCommonViewModel;
                                        if (navigationCommonViewModel != null && navigationCommonViewModel.LeftMenuItems != null)
                                        {
                                            navigationCommonViewModel.EmailSupressedMethod(true);
                                        }
                                    }
                                    AppNavigationService.GoBack();
                                }
                                catch (Exception ex) { LoggerService.LogException(ex); }
                            })
                        };
                    }
                    else
                    {
                        // On a failed removal the whole response is handed to DialogService to
                        // show; no popup is built.
                        DialogService.ShowMessage(emailRemovalResponse,"");
                    }
                }
                catch (Exception ex) { LoggerService.LogException(ex); }
                finally { IsBusy = false; }
            });
        }

        /// <summary>
        /// Repeats the OK button's steps: refresh the flyout menu's suppression state when the
        /// flyout's context allows it, then navigate back. Errors are logged.
        /// </summary>
        private void CloseConfirmPopup()
        {
            try
            {
                if (App.RootPage != null && App.RootPage.Flyout != null)
                {
                    NavigationCommonViewModel navigationCommonViewModel = App.RootPage.Flyout.BindingContext as NavigationCommonViewModel;
                    if (navigationCommonViewModel != null && navigationCommonViewModel.LeftMenuItems != null)
                    {
                        navigationCommonViewModel.EmailSupressedMethod(true);
                    }
                }
                AppNavigationService.GoBack();
            }
            catch (Exception ex) { LoggerService.LogException(ex); }
        }

    }
}
