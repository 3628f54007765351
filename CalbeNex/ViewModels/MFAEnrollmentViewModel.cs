/*
 * Drives multi-factor enrollment by SMS or by an authenticator app, passing itself to
 * AppNavigationService on each page change. A picker flow chooses the method or the country
 * calling code: CommonSelectionCommand, then LoadCommonList, then DynamicSelectionPage, then
 * SelectedItemCommand. Countries are fetched from the host service and then filtered locally
 * through SearchText. The SMS path runs StartSMSMFAEnrollment, optionally ResendSMSCode, then
 * VerifySMSCode; the app path runs StartAuthenticatorAppEnrollment, then VerifyAuthenticatorCode.
 * Every host call sets IsBusy first and clears it in its response callback, and recovery codes are
 * kept in App.UserSession so later steps can read them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalbeNex.Controls;
using CalbeNex.CoreServices;
using CalbeNex.Models;
using CalbeNex.Services;
using static CalbeNex.Services.CommonService;
using CalbeNex.Utilities;
using CalbeNex.Utilities.Behaviors;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeNex.ViewModels
{
    public class MFAEnrollmentViewModel : BaseMFAViewModel
    {
        /// <summary>
        /// Keys passed as the command parameter to CommonSelectionCommand and ClearCommand;
        /// LoadCommonList and HandleClearCommand switch on these exact strings.
        /// </summary>
        public const string COUNTRY_CODES = "countrycodes";
        public const string MFA_AUTH_TYPE = "type";
        /// <summary>
        /// Counts resend taps; ResendSMSCodeCommand stops starting the timer once it reaches 10.
        /// </summary>
        protected int smsAttempt = 0;
        /// <summary>
        /// Unfiltered country list from the last successful GetCountries call, kept so SearchText
        /// can rebuild CountryCodes from it after each keystroke.
        /// </summary>
        private List<SelectListItem> searchCountryList;
        /// <summary>
        /// Last key given to CommonSelectionCommand, read by LoadCommonList to decide what the
        /// picker list shows.
        /// </summary>
        private string selectedOption;
        private ObservableCollection<SelectListItem> _mFAOptions;

        public ObservableCollection<SelectListItem> MFAOptions
        {
            get { return _mFAOptions; }
            set { SetProperty(ref _mFAOptions, value); }
        }
        private ListView _commonListView;
        /// <summary>
        /// Picker list shown by DynamicSelectionPage; LoadCommonList replaces it with a fresh
        /// ListView on each picker open, and the getter only creates a placeholder if it is read
        /// first.
        /// </summary>
        public ListView CommonListView
        {
            get { return _commonListView ?? (_commonListView = new ListView()); }
            set { SetProperty(ref _commonListView, value); }
        }

        /// <summary>
        /// Created on first read, so ResendSMSCode and VerifySMSCode can read RecoveryCode even
        /// before StartSMSMFAEnrollment has stored a server response.
        /// </summary>
        public MFASMSEnrollmentData MFASMSEnrollmentInitialData
        {
            get => this._mfaSMSEnrollmentInitialData ?? (this._mfaSMSEnrollmentInitialData = new MFASMSEnrollmentData());
            set => SetProperty(ref this._mfaSMSEnrollmentInitialData, value);
        }

        private MFASMSEnrollmentData _mfaSMSEnrollmentInitialData;

        private string _verificationCode;
        public string VerificationCode
        {
            get => this._verificationCode;
            // Besides storing the value, enables the action button only for exactly six
            // characters: "12345" leaves it disabled, "123456" enables it, and null or empty
            // disables it.
            set
            {
                SetProperty(ref this._verificationCode, value);
                IsEnabledButton = !string.IsNullOrEmpty(value) && value.Length == 6;
            }
        }
        private string _appAuthEnrollCode;
        public string AppAuthEnrollCode
        {
            get => _appAuthEnrollCode;
            // Uses the same six-character rule as VerificationCode, so assigning the setup code
            // from StartAuthenticatorAppEnrollment also updates IsEnabledButton.
            set
            {
                SetProperty(ref _appAuthEnrollCode, value);
                IsEnabledButton = !string.IsNullOrEmpty(value) && value.Length == 6;
            }
        }
        private string _enrollmentcodeVerificationMessage;
        public string EnrollmentcodeVerificationMessage
        {
            get => this._enrollmentcodeVerificationMessage;
            set => SetProperty(ref this._enrollmentcodeVerificationMessage, value);
        }
        private bool _isPhoneGridVisible;
        private bool _isAuthAppGridVisible;
        public bool IsPhoneGridVisible
        {
            get { return _isPhoneGridVisible; }
            set { SetProperty(ref _isPhoneGridVisible, value); }
        }
        public bool IsAuthAppGridVisible
        {
            get { return _isAuthAppGridVisible; }
            set { SetProperty(ref _isAuthAppGridVisible, value); }
        }
        private string _mFAOptionSelected;
        private bool _isEnabledButton;

        public string MFAOptionSelected
        {
            get { return _mFAOptionSelected; }
            set { SetProperty(ref _mFAOptionSelected, value); }
        }
        public bool IsEnabledButton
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
        private SelectListItem _selectedMFAOption;
        private string mobileNumberWithCountryCode = string.Empty;

        public SelectListItem SelectedMFAOption
        {
            get { return _selectedMFAOption; }
            // Stores the choice and, for a non-null item, copies its text for display and switches
            // the input grid. The first entry of MFAOptions is the SMS option with Value "0", so
            // picking it shows the phone grid; any other value, such as "1", shows the
            // authenticator-app grid. A null value leaves both grids as they were.
            set
            {
                SetProperty(ref _selectedMFAOption, value);
                if (value != null)
                {
                    MFAOptionSelected = value.Text;
                    if (MFAOptions != null && value.Value == MFAOptions[0].Value)
                    {
                        IsPhoneGridVisible = true;
                        IsAuthAppGridVisible = false;
                    }
                    else
                    {
                        IsPhoneGridVisible = false;
                        IsAuthAppGridVisible = true;
                    }
                    IsPhoneGridVisible = MFAOptions != null && value.Value == MFAOptions[0].Value;
                }
            }
        }

        private ObservableCollection<SelectListItem> _countryCodes;

        /// <summary>
        /// Items bound to the country picker; the getter creates an empty collection so
        /// LoadCommonList can call Any() on it before any fetch.
        /// </summary>
        public ObservableCollection<SelectListItem> CountryCodes
        {
            get { return _countryCodes ?? (_countryCodes = new ObservableCollection<SelectListItem>()); }
            set { SetProperty(ref _countryCodes, value); }
        }
        private ContentView _contentViewList;

        public ContentView ContentViewList
        {
            get { return _contentViewList; }
            set { SetProperty(ref _contentViewList, value); }
        }
        private SelectListItem _selectedCountry;

        public SelectListItem SelectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                SetProperty(ref _selectedCountry, value);
            }
        }
        private string _phoneNumber;

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                SetProperty(ref _phoneNumber, value);
            }
        }
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            // Rebuilds CountryCodes on each change: non-empty text keeps countries whose Text
            // contains it, compared in lower case, so "AB" and "ab" match the same entries. Empty
            // text restores the full cached list. Exceptions are logged rather than raised to the
            // binding.
            set
            {
                SetProperty(ref this._searchText, value);
                try
                {
                    if (searchCountryList != null && !string.IsNullOrEmpty(value) && searchCountryList.Any())
                    {
                        CountryCodes = searchCountryList.Where(x => x.Text.ToLower().Contains(value.ToLower())).ToObservableCollection();
                    }
                    else
                    {
                        CountryCodes = searchCountryList.ToObservableCollection();
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
            }
        }
        private ICommand _authAppCodeVerifyCommand;

        public ICommand AuthAppCodeVerifyCommand
        {
            get
            {
                // Commands in this class are created on first read and cached; the setter lets a
                // caller replace them. Each one's CanExecute returns false while IsBusy is set.
                return _authAppCodeVerifyCommand ?? (_authAppCodeVerifyCommand = new Command((obj) =>
                {
                    try
                    {
                        VerifyAuthenticatorCode();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._authAppCodeVerifyCommand = value; }
        }
        private ICommand _launchThirdPatyAppCommand;

        public ICommand LaunchThirdPatyAppCommand
        {
            get
            {
                // Opens an app-store page for an authenticator app. Parameter 0 selects the first
                // app and any other integer the second; the iOS runtime gets the Apple App Store
                // link and every other platform gets the Google Play link.
                return _launchThirdPatyAppCommand ?? (_launchThirdPatyAppCommand = new Command<int>(async (selection) =>
                {
                    try
                    {
                        if (selection == 0)
                        {
                            //Microsoft Auth App
                            await Launcher.OpenAsync(new Uri(Device.RuntimePlatform == "iOS" ? "https://apps.apple.com/us/app/microsoft-authenticator/id983156458" : "https://play.google.com/store/apps/details?id=com.azure.authenticator&referrer=adjust_reftag%3DcSxQX1Qv9ItWM%26utm_source%3DLanding%2BPage%2BOrganic%2B-%2Bapp%2Bstore%2Bbadges%26utm_campaign%3Dappstore_android"));
                        }
                        else
                        {
                            //Google Auth App
                            await Launcher.OpenAsync(new Uri(Device.RuntimePlatform == "iOS" ? "https://apps.apple.com/us/app/google-authenticator/id388497605" : "https://play.google.com/store/apps/details?id=com.google.android.apps.authenticator2&hl=en_US&gl=US"));
                        }
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._launchThirdPatyAppCommand = value; }
        }
        private ICommand _startAuthAppEnrollmentCommand;

        public ICommand StartAuthAppEnrollmentCommand
        {
            get
            {
                return _startAuthAppEnrollmentCommand ?? (_startAuthAppEnrollmentCommand = new Command((obj) =>
                {
                    try
                    {
                        StartAuthenticatorAppEnrollment();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._startAuthAppEnrollmentCommand = value; }
        }
        private ICommand _mFAAuthSetupNextCommand;

        public ICommand MFAAuthSetupNextCommand
        {
            get
            {
                return _mFAAuthSetupNextCommand ?? (_mFAAuthSetupNextCommand = new Command((obj) =>
                {
                    try
                    {
                        // Moves to the page where the authenticator setup code is entered, without
                        // any server call.
                        AppNavigationService.NavigateToCustomStack(this, new MFAAuthAppEnrollmentCodePageViewModel());
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._mFAAuthSetupNextCommand = value; }
        }

        private ICommand _clearCommand;

        public ICommand ClearCommand
        {
            get
            {
                // HandleClearCommand has no try-wrapper of its own here because the method catches
                // and logs internally; it has no CanExecute guard, so it also works while IsBusy
                // is set.
                return _clearCommand ?? (_clearCommand = new Command<string>(HandleClearCommand));
            }
            set { this._clearCommand = value; }
        }
        private ICommand _commonSelectionCommand;

        public ICommand CommonSelectionCommand
        {
            get
            {
                return _commonSelectionCommand ?? (_commonSelectionCommand = new Command<string>(((option) =>
                {
                    try
                    {
                        // The key must be stored before LoadCommonList runs, since that method
                        // reads selectedOption to pick the list contents; the search box is shown
                        // only for the country picker.
                        this.selectedOption = option;
                        IsVisibleSearch = option == COUNTRY_CODES;
                        LoadCommonList();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }), (_) => !IsBusy));
            }
            set { this._commonSelectionCommand = value; }
        }
        private ICommand _selectedItemCommand;

        public ICommand SelectedItemCommand
        {
            get
            {
                return _selectedItemCommand ?? (_selectedItemCommand = new Command((obj) =>
                {
                    try
                    {
                        // Runs on ItemTapped from the picker list. The `as` cast gives null for
                        // items that are not SelectListItem, and the SelectedMFAOption setter then
                        // only stores null. The picker page is closed afterwards.
                        SelectedMFAOption = SelectedItem as SelectListItem;
                        AppNavigationService.NavigateBack();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._selectedItemCommand = value; }
        }
        private ICommand _continueEnrollmentCommand;
        public ICommand ContinueEnrollmentCommand
        {
            get
            {
                return _continueEnrollmentCommand ?? (_continueEnrollmentCommand = new Command((obj) =>
                {
                    try
                    {
                        // Advances to the additional-verification page with no validation or
                        // server call.
                        AppNavigationService.NavigateToCustomStack(this, new MFAAdditionalVerificationPageViewModel());
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }
                }, (_) => !IsBusy));
            }
            set { this._continueEnrollmentCommand = value; }
        }
        #region SMS Authentication

        private ICommand _startSMSMFAEnrollmentCommand;

        public ICommand StartSMSMFAEnrollmentCommand
        {
            get
            {
                return _startSMSMFAEnrollmentCommand ?? (_startSMSMFAEnrollmentCommand = new Command((obj) =>
                {
                    try
                    {
                        StartSMSMFAEnrollment();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }

                }, (_) => !IsBusy));
            }
            set { this._startSMSMFAEnrollmentCommand = value; }
        }

        private ICommand _resendSMSCodeCommand;

        public ICommand ResendSMSCodeCommand
        {
            get
            {
                return _resendSMSCodeCommand ?? (_resendSMSCodeCommand = new Command((obj) =>
                {
                    try
                    {
                        // For the first ten taps (smsAttempt 0 through 9), this counts the tap,
                        // hides the resend link, shows the resend message and starts the
                        // countdown; from the eleventh tap the link stays visible. ResendSMSCode
                        // is called in both cases.
                        if (smsAttempt < 10)
                        {
                            smsAttempt = smsAttempt + 1;
                            IsResendVisible = false;
                            IsResendMessageVisible = true;
                            StartTimer();
                        }
                        else
                        {
                            IsResendVisible = true;
                        }
                        ResendSMSCode();

                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }

                }, (_) => !IsBusy));
            }
            set { this._resendSMSCodeCommand = value; }
        }

        private ICommand _verifySMSCodeCommand;

        public ICommand VerifySMSCodeCommand
        {
            get
            {
                return _verifySMSCodeCommand ?? (_verifySMSCodeCommand = new Command((obj) =>
                {
                    try
                    {
                        VerifySMSCode();
                    }
                    catch (Exception e)
                    {
                        LoggerService.LogException(e, true);
                    }

                }, (_) => !IsBusy));
            }
            set { this._verifySMSCodeCommand = value; }
        }
        #endregion
        /// <summary>
        /// Keeps the login view model for later use, shows the resend link and fills MFAOptions
        /// before any picker can open. The button starts disabled until a six-character code is
        /// entered.
        /// </summary>
        public MFAEnrollmentViewModel(LoginPageViewModel loginPageViewModel)
        {

            try
            {
                this.LoginPageVM = loginPageViewModel;
                IsResendVisible = true;
                LoadMfaOptions();
                IsEnabledButton = false;
            }
            catch (Exception e)
            {
                LoggerService.LogException(e, true);
            }
        }

        /// <summary>
        /// Order matters: the SelectedMFAOption setter treats index 0 as the SMS option, so the SMS
        /// entry must stay first.
        /// </summary>
        private void LoadMfaOptions()
        {
            MFAOptions = new ObservableCollection<SelectListItem>()
            {
                new SelectListItem()
                {
                    Text = CultureUtility.GetResxNameByValue("ZCW_PHONE_SMS", false),
                    Value = "0"
                },
                new SelectListItem()
                {
                    Text = CultureUtility.GetResxNameByValue("ZCW_AUTH_APP", false),
                    Value = "1"
                }
            };
        }

        /// <summary>
        /// Validates the phone number before checking IsBusy, so an invalid number shows a dialog
        /// even while a request is in flight. If SelectedCountry is null, reading its Value throws;
        /// the outer catch logs the exception and clears IsBusy.
        /// </summary>
        private void StartSMSMFAEnrollment()
        {
            try
            {
                if (EntryTextValidation.ValidPhoneNumber(PhoneNumber))
                {
                    if (IsBusy) { return; }
                    IsBusy = true;
                    // Saved for ResendSMSCode, which sends this combined number, so a resend only
                    // targets the right phone after this method has run.
                    mobileNumberWithCountryCode = SelectedCountry.Value + PhoneNumber;
                    MFASMSEnrollmentRequest request = new MFASMSEnrollmentRequest
                    {
                        CountryCode = SelectedCountry.Value,
                        MobileNumber = PhoneNumber,
                        LoggedonUser = App.UserSession.LoggedonUser
                    };
                    ServiceCaller.CallHostService<MFASMSEnrollmentRequest, MFASMSEnrollmentResponse>(request, "MFASMSEnrollmentRequest", mfaResponse =>
                    {
                        try
                        {
                            if (mfaResponse.ResultSuccess)
                            {
                                IsBusy = false;
                                // On success, stores the server's enrollment data and puts the
                                // recovery code into the session. It then builds the confirmation
                                // text by replacing the ##MobileNumber## placeholder with the
                                // masked number before moving to the code-entry page.
                                MFASMSEnrollmentInitialData = mfaResponse.MFASMSEnrollmentData;
                                App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode = mfaResponse.MFASMSEnrollmentData.RecoveryCode;
                                EnrollmentcodeVerificationMessage = CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_SENT_ON_MOBILE", false).Replace("##MobileNumber##", MFASMSEnrollmentInitialData.MaskedMobileNumber);
                                AppNavigationService.NavigateToCustomStack(this, new MFASMSEnrollmentCodePageViewModel());
                            }
                            else if (mfaResponse.IsLoggedOut)
                            {
                                //User has been logged out because of session expire at API side
                                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired", false), "Alert");
                                // A server-side session expiry here shows the alert and replaces
                                // the navigation root with a fresh login page.
                                AppNavigationService.PresentAsNavigatableMainPage(new LoginPageViewModel());
                            }
                            else
                            {
                                DialogService.ShowMessage(mfaResponse, "");
                            }

                        }
                        catch (Exception e)
                        {
                            LoggerService.LogException(e, true);
                        }
                        finally
                        {
                            // Runs for every outcome, including an exception thrown inside the
                            // callback, so the commands become executable again.
                            IsBusy = false;
                        }
                    });
                }
                else
                {
                    DialogService.InfoDailog(CultureUtility.GetResxNameByValue("VALID_PHONE_REQUIRED", false), CultureUtility.GetResxNameByValue("LBL_FAILED_MESSAGE_WITH_EXCLAMATION", false));
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e, true);
                IsBusy = false;
            };
        }

        /// <summary>
        /// Returns immediately if a request is already pending, so rapid taps on resend send at
        /// most one request at a time.
        /// </summary>
        private void ResendSMSCode()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            ResendSMSEnrollmentOTPRequest request = new ResendSMSEnrollmentOTPRequest
            {
                MobileNumber = mobileNumberWithCountryCode,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<ResendSMSEnrollmentOTPRequest, ResendSMSEnrollmentOTPResponse>(request, "ResendSMSEnrollmentOTPRequest", resendSmsResponse =>
            {

                try
                {
                    if (resendSmsResponse.ResultSuccess)
                    {
                        // Takes the top-level recovery code first, then lets the nested MFASMSData
                        // value override it when that object is present. This value later decides
                        // IsRecoverycodeAvailable in VerifySMSCode.
                        MFASMSEnrollmentInitialData.RecoveryCode = resendSmsResponse.RecoveryCode;
                        if (resendSmsResponse.MFASMSData != null)
                        {
                            MFASMSEnrollmentInitialData.RecoveryCode = resendSmsResponse.MFASMSData.RecoveryCode;
                        }
                    }
                    else if (resendSmsResponse.IsLoggedOut)
                    {
                        //User has been logged out because of session expire at API side
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired", false), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(resendSmsResponse, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Checks the code locally before any server call. An empty code shows the sent-code
        /// message with the number placeholder blanked out, and any length other than six shows the
        /// length message; neither case touches IsBusy.
        /// </summary>
        private void VerifySMSCode()
        {
            if (string.IsNullOrEmpty(VerificationCode))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_SENT_ON_MOBILE", false).Replace("##MobileNumber##", string.Empty), "");
                return;
            }
            else if (VerificationCode.Length != 6)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_VALIDATION_MSG", false), "");
                return;
            }
            if (IsBusy) { return; }
            IsBusy = true;

            SMSEnrollmentConfirmationRequest request = new SMSEnrollmentConfirmationRequest
            {
                VerificationCode = VerificationCode,
                IsRecoverycodeAvailable = MFASMSEnrollmentInitialData.RecoveryCode != null,
                MobileNo = PhoneNumber,
                LoggedonUser = App.UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService<SMSEnrollmentConfirmationRequest, SMSEnrollmentConfirmationResponse>(request, "SMSEnrollmentConfirmationRequest", mfaResponse =>
            {
                try
                {
                    if (mfaResponse.ResultSuccess)
                    {
                        // The session's recovery code is overwritten with the confirmation
                        // response only when enrollment returned none; otherwise the code stored
                        // by StartSMSMFAEnrollment is kept. The inherited RecoveryCode is then
                        // filled from the session for the success page.
                        if (MFASMSEnrollmentInitialData.RecoveryCode == null)
                        {
                            App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode = mfaResponse.RecoveryCode;
                        }
                        RecoveryCode = App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode;
                        IsBusy = false;
                        NavigateToMFASuccess();
                    }
                    else if (mfaResponse.IsLoggedOut)
                    {
                        //User has been logged out because of session expire at API side
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired", false), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(mfaResponse, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
                finally
                {
                    IsBusy = false;
                    // Because IsBusy was just cleared, this always re-enables the button after the
                    // response, whatever the outcome.
                    IsEnabledButton = !IsBusy;
                }
            });
        }

        /// <summary>
        /// Fetches the country calling codes. The list is cached and bound only when the call
        /// succeeds and returns at least one entry; otherwise the response message is shown and
        /// CountryCodes stays as it was.
        /// </summary>
        private void GetCountries()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            MFAEnrollmentAuthenticationSelectionRequest request = new MFAEnrollmentAuthenticationSelectionRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<MFAEnrollmentAuthenticationSelectionRequest, MFAEnrollmentAuthenticationSelectionResponse>(request, "MFAEnrollmentAuthenticationSelectionRequest", mfaResponse =>
            {
                try
                {
                    if (mfaResponse.ResultSuccess && mfaResponse.CountryWithCallingCode != null && mfaResponse.CountryWithCallingCode.Any())
                    {
                        searchCountryList = mfaResponse.CountryWithCallingCode;
                        CountryCodes = mfaResponse.CountryWithCallingCode.ToObservableCollection();
                        TitleName = CultureUtility.GetResxNameByValue("Country_Code", false);
                        // Binds whichever CommonListView exists when the response arrives, which
                        // is the one LoadCommonList has just built, so the open picker fills in
                        // place.
                        CommonListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(CountryCodes));
                        CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedCountry));
                    }
                    else
                    {
                        DialogService.ShowMessage(mfaResponse, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        Grid GetTemplateGrid()
        {
            Grid mainGrid = new Grid
            {
                
            };
            return mainGrid;
        }

        private void NavigateToMFASuccess()
        {
            AppNavigationService.NavigateToCustomStack(this, new MFASuccessPageViewModel());
        }
        /// <summary>
        /// Asks the server for authenticator-app setup data and then opens the setup page. It is
        /// guarded by IsBusy like the other host calls.
        /// </summary>
        private void StartAuthenticatorAppEnrollment()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            AuthenticationAppSetupRequest request = new AuthenticationAppSetupRequest
            {
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<AuthenticationAppSetupRequest, AuthenticationAppSetupResponse>(request, "AuthenticationAppSetupRequest", mfaResponse =>
            {
                try
                {
                    if (mfaResponse.ResultSuccess)
                    {
                        IsBusy = false;
                        // Goes through the AppAuthEnrollCode setter, so IsEnabledButton becomes
                        // true only when the returned setup code has six characters.
                        AppAuthEnrollCode = mfaResponse.AuthenticationAppSetupData.OobCode;
                        // Only a non-empty recovery code replaces the session value, so an earlier
                        // code survives a response that has none.
                        if (!string.IsNullOrEmpty(mfaResponse.AuthenticationAppSetupData.RecoveryCode))
                        {
                            App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode = mfaResponse.AuthenticationAppSetupData.RecoveryCode;
                        }
                        AppNavigationService.NavigateToCustomStack(this, new MFAAppSetupPageViewModel());
                    }
                    else if (mfaResponse.IsLoggedOut)
                    {
                        //User has been logged out because of session expire at API side
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired", false), "Alert");
                        CommonFunction.Logout(this);
                    }
                    else
                    {
                        DialogService.ShowMessage(mfaResponse, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Validates VerificationCode with the same empty and six-character checks as the SMS path,
        /// but shows the authenticator-specific prompt when it is empty.
        /// </summary>
        private void VerifyAuthenticatorCode()
        {
            if (string.IsNullOrEmpty(VerificationCode))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_ENTER_CODE_AUTHENTICATOP_APP", false), "");
                return;
            }
            else if (VerificationCode.Length != 6)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_VALIDATION_MSG", false), "");
                return;
            }
            if (IsBusy) { return; }
            IsBusy = true;

            VerifyAuthenticatorCodeRequest request = new VerifyAuthenticatorCodeRequest
            {
                MFATOTPEnrollmentInputData = new MFATOTPInputData
                {
                    VerificationCode = VerificationCode,
                    IsRecoverycodeAvailable = App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode != null
                },
                UniqueIdentityMappingID = App.UserSession.CurrentUserInfo.MFADetails.UniqueIdentityMappingID,
                LoggedonUser = App.UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService<VerifyAuthenticatorCodeRequest, VerifyAuthenticatorCodeResponse>(request, "VerifyAuthenticatorCodeRequest", mfaResponse =>
            {
                try
                {
                    if (mfaResponse.ResultSuccess)
                    {
                        IsBusy = false;
                        RememberDevice();
                        // Prefers the recovery code already in the session and falls back to the
                        // TOTP enrollment detail from the response. The chosen value is written
                        // back so the session and the success page agree. RememberDevice is called
                        // first.
                        RecoveryCode = !string.IsNullOrEmpty(App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode) ? App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode : mfaResponse.TOTPEnrollmentDetail.RecoveryCode;
                        App.UserSession.CurrentUserInfo.MFADetails.RecoveryCode = RecoveryCode;
                        NavigateToMFASuccess();
                    }
                    else if (mfaResponse.IsLoggedOut)
                    {
                        //User has been logged out because of session expire at API side
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired", false), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(mfaResponse, "");
                    }
                }
                catch (Exception e)
                {
                    LoggerService.LogException(e, true);
                }
                finally
                {
                    IsBusy = false;
                    // Always re-enables the button, because IsBusy is false at this point.
                    IsEnabledButton = !IsBusy;
                }
            });

        }

        /// <summary>
        /// Returns the phone-number check as a bool and sets error to the localized message when it
        /// fails, or to an empty string when it passes.
        /// </summary>
        private bool CheckValidation(out string error)
        {
            var isValidated = true;
            error = string.Empty;

            isValidated = EntryTextValidation.ValidPhoneNumber(PhoneNumber);
            error = isValidated ? string.Empty : CultureUtility.GetResxNameByValue("VALID_PHONE_REQUIRED", false);

            return isValidated;
        }

        private void LoadCommonList()
        {
            // Clears IsBusy so that a GetCountries call below is not blocked by its own busy
            // guard.
            IsBusy = false;
            DataTemplate template = new DataTemplate(() =>
            {
                return new ViewCell() { View = GetOptionsTemplate() };
            });
            // Built fresh each time the picker opens. Every row uses GetOptionsTemplate, and a
            // tapped row fires SelectedItemCommand through the ItemTapped behavior.
            CommonListView = new ListView()
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                ItemTemplate = template
            };
            CommonListView.Behaviors.Add(new EventToCommandBehavior()
            {
                Command = SelectedItemCommand,
                EventName = ("ItemTapped")
            });
            switch (selectedOption)
            {
                case COUNTRY_CODES:
                    // Reuses countries already loaded; an empty collection triggers GetCountries,
                    // which binds the list when its response arrives.
                    if (CountryCodes.Any())
                    {
                        TitleName = CultureUtility.GetResxNameByValue("Country_Code", false);
                        CommonListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(CountryCodes));
                        CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedCountry));
                    }
                    else
                    {
                        GetCountries();
                    }
                    break;
                case MFA_AUTH_TYPE:
                    TitleName = CultureUtility.GetResxNameByValue("ZCW_HOW_SHOULD_WE_CONTACT", false);
                    // The method options are assigned directly rather than bound, since MFAOptions
                    // is replaced only by LoadMfaOptions.
                    CommonListView.ItemsSource = MFAOptions;
                    CommonListView.SetBinding(ListView.SelectedItemProperty, nameof(SelectedMFAOption));
                    break;
            }
            // The selection page opens for any key, so an unrecognised key shows an empty list.
            AppNavigationService.NavigateToCustomStack<MFAEnrollmentViewModel>(new DynamicSelectionPage(false), this);
        }

        /// <summary>
        /// Row view for the picker: a label bound to each item's Text, followed by a divider. All
        /// three styles come from application-level resources.
        /// </summary>
        private StackLayout GetOptionsTemplate()
        {
            StackLayout template = new StackLayout();
            template.Style = (Style)Application.Current.Resources["selectListMenuBackground"];
            Label label = new Label();
            label.Style = (Style)Application.Current.Resources["selectListMenuLabel"];
            label.SetBinding(Label.TextProperty, "Text");
            template.Children.Add(label);
            BoxView dividerView = new BoxView();
            dividerView.Style = (Style)Application.Current.Resources["selectListMenuDivider"];
            template.Children.Add(dividerView);
            return template;
        }

        /// <summary>
        /// Matches the same keys as the picker. Clearing the method also blanks MFAOptionSelected,
        /// because the SelectedMFAOption setter only updates that text for non-null values. Unknown
        /// keys do nothing.
        /// </summary>
        private void HandleClearCommand(string fieldName)
        {
            try
            {
                switch (fieldName)
                {
                    case COUNTRY_CODES:
                        SelectedCountry = null;
                        break;
                    case MFA_AUTH_TYPE:
                        SelectedMFAOption = null;
                        MFAOptionSelected = string.Empty;
                        break;
                }
            }
            catch (Exception e)
            {
                LoggerService.LogException(e, true);
            }
        }
    }
}
