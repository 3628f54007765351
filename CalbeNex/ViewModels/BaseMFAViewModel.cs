/*
 * Holds the shared state for the multi-factor sign-in pages: the recovery code, the
 * remember-device choice, and the visibility and countdown text for resending an SMS code. A
 * derived page sets LoginPageVM before ContinueLogin runs. ContinueLogin then, on the main thread,
 * stores or clears the remembered-device entries and awaits the login view model's post-login
 * work. StartTimer and DoCounter run a one-second countdown from SMSTIMEINTERVAL that hides the
 * resend control until it reaches zero. Each command is built on first access, cached in its
 * field, and disabled while IsBusy is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeNex.Utilities;
using static CalbeNex.App;
using CalbeNex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class BaseMFAViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced with a new timer by each StartTimer call; DoCounter switches it off when the
        /// countdown ends or a tick fails.
        /// </summary>
        protected System.Timers.Timer timerInterval;
        /// <summary>
        /// Length of the resend countdown in seconds; StartTimer resets maxTime to this value.
        /// </summary>
        protected const int SMSTIMEINTERVAL = 30;
        /// <summary>
        /// Upper bound on how many resends in a row start a new countdown. The counter for it is
        /// resendCount.
        /// </summary>
        protected const int SMSCOUNTATTEMPT = 10;
        /// <summary>
        /// Seconds left in the current countdown, lowered by one on each DoCounter tick.
        /// </summary>
        protected int maxTime = SMSTIMEINTERVAL;
        /// <summary>
        /// Never reset in this class; the derived page zeroes it in its constructor and raises it
        /// on each counted resend.
        /// </summary>
        protected int resendCount;
        private ContentView _confirmPopUpContentView;
        private LoginPageViewModel _loginPageVM;
        private string _recoveryCode;
        private bool _isRememberDevicesCode;
        private bool _isEnabledButton;
        private string _countDownValue;
        /// <summary>
        /// True only for SMS challenges, found by comparing the stored ChallengeType with the SMS
        /// enum's decimal value as text. Because this initializer reads
        /// UserSession.CurrentUserInfo.MFADetails, the session user and its MFA details must exist
        /// before any derived view model is built.
        /// </summary>
        private bool _isResendVisible = UserSession.CurrentUserInfo.MFADetails.ChallengeType == Common.Enums.MFAChannels.SMS.ToString("d");
        private bool _isResendMessageVisible;
        private ICommand _copyToClipboardCommand;
        private ICommand _continueCommand;
        private ICommand _selectLoginWithEmailCommand;
        public BaseMFAViewModel()
        {

        }
        public bool IsNewAppVersionAvailableVisible => App.UserSession.IsNewAppVersionVisible;
        public ContentView ConfirmPopUpContentView
        {
            get
            {
                return _confirmPopUpContentView;
            }
            set
            {
                SetProperty(ref _confirmPopUpContentView, value);
            }
        }

        public string Version
        {
            get
            {
                return "Version " + AppInfo.Version;
            }
        }

        public LoginPageViewModel LoginPageVM
        {
            get
            {
                return _loginPageVM;
            }
            set
            {
                SetProperty(ref _loginPageVM, value);
            }
        }

        public string RecoveryCode
        {
            get
            {
                return _recoveryCode;
            }
            set
            {
                SetProperty(ref _recoveryCode, value);
                // Any non-empty recovery code enables the action button, and clearing the code
                // disables it again.
                IsEnabledButton = !string.IsNullOrEmpty(value);
            }
        }

        public bool IsRememberDevicesCode
        {
            get
            {
                return _isRememberDevicesCode;
            }
            set
            {
                SetProperty(ref _isRememberDevicesCode, value);
            }
        }

        public bool IsResendVisible
        {
            get
            {
                return _isResendVisible;
            }
            set
            {
                SetProperty(ref _isResendVisible, value);
            }
        }

        public virtual bool IsEnabledButton
        {
            get
            {
                return _isEnabledButton;
            }
            set
            {
                SetProperty(ref _isEnabledButton, value);
            }
        }

        public string CountDownValue
        {
            get
            {
                return _countDownValue;
            }
            set
            {
                SetProperty(ref _countDownValue, value);
            }
        }

        public bool IsResendMessageVisible
        {
            get
            {
                return _isResendMessageVisible;
            }
            set
            {
                SetProperty(ref _isResendMessageVisible, value);
            }
        }

        public ICommand CopyToClipboardCommand
        {
            get
            {
                // The command parameter is the text to copy; clipboard failures are logged and not
                // shown to the user.
                return _copyToClipboardCommand ?? (_copyToClipboardCommand = new Command<string>(async (obj) =>
                {
                    try
                    {
                        await Xamarin.Essentials.Clipboard.SetTextAsync(obj);
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _copyToClipboardCommand = value;
            }
        }

        public ICommand ContinueCommand
        {
            get
            {
                return _continueCommand ?? (_continueCommand = new Command(obj =>
                {
                    try
                    {
                        ContinueLogin();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _continueCommand = value;
            }
        }

        public ICommand SelectLoginWithEmailCommand
        {
            get
            {
                return _selectLoginWithEmailCommand ?? (_selectLoginWithEmailCommand = new Command((obj) =>
                {
                    try
                    {
                        // Leaves the MFA flow by making a fresh login page the main page.
                        AppNavigationService.PresentAsMainPage(new LoginPageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _selectLoginWithEmailCommand = value;
            }
        }

        /// <summary>
        /// Runs the post-login steps on the UI thread. LoginPageVM must already be set, as the
        /// derived constructors do, and the remember-device storage is updated before
        /// PerformPostLoginActivities is awaited.
        /// </summary>
        public void ContinueLogin()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    RememberDevice();
                    await LoginPageVM.PerformPostLoginActivities();
                });
            }
            catch (Exception ex)
            {

                LoggerService.LogException(ex);
            }
        }
        /// <summary>
        /// Keeps the secure-storage remembered-device entries in step with the checkbox. When it is
        /// checked, the user's email and today's date (as day-month-year text) are written. When it
        /// is unchecked, both keys are removed.
        /// </summary>
        protected async Task RememberDevice()
        {
            if (IsRememberDevicesCode)
            {
                await AppSecureStorage.WriteSecureStorage("MFARememberedUser", UserSession.CurrentUserInfo.EmailAddress);
                await AppSecureStorage.WriteSecureStorage("MFARememberedUserDATE", DateTime.Now.ToString("dd-MMM-yyyy"));
            }
            else
            {
                AppSecureStorage.RemoveSecureStorage("MFARememberedUser");
                AppSecureStorage.RemoveSecureStorage("MFARememberedUserDATE");
            }
        }
        /// <summary>
        /// Restarts the countdown at SMSTIMEINTERVAL and shows it at once, for example 30 followed
        /// by the localized seconds label. AutoReset makes Elapsed fire every 1000 ms until
        /// DoCounter disables the timer.
        /// </summary>
        protected void StartTimer()
        {
            maxTime = SMSTIMEINTERVAL;
            timerInterval = new System.Timers.Timer();
            timerInterval.Interval = 1000;
            timerInterval.Elapsed += DoCounter;
            timerInterval.AutoReset = true;
            timerInterval.Enabled = true;
            CountDownValue = maxTime.ToString() + " " + CultureUtility.GetResxNameByValue("LBL_SECONDS");
        }
        /// <summary>
        /// Runs on a timer thread for each one-second tick, while the label update is sent to the
        /// main thread. The plural label is used while more than one second remains, and the
        /// singular one at 1 and 0. Starting from 30, the 30th tick reaches 0: it shows the resend
        /// control, hides the resend message and stops the timer.
        /// </summary>
        protected void DoCounter(object source, System.Timers.ElapsedEventArgs e)
        {

            try
            {
                maxTime--;
                Device.BeginInvokeOnMainThread(() =>
                {
                    CountDownValue = (maxTime > 1) ? (maxTime.ToString() + " " + CultureUtility.GetResxNameByValue("LBL_SECONDS")) : (maxTime.ToString() + " " + CultureUtility.GetResxNameByValue("LBL_SECOND"));
                });
                if (maxTime == 0)
                {
                    IsResendVisible = true;
                    IsResendMessageVisible = false;
                    timerInterval.Enabled = false;
                }
            }
            catch (Exception)
            {

                // A failure during a tick stops the countdown instead of letting the timer keep
                // firing.
                timerInterval.Enabled = false;
            }
        }
    }
}
