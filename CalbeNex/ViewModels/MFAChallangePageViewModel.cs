/*
 * Drives the sign-in MFA challenge page: the user enters a six-character code from SMS or an
 * authenticator app, or falls back to a recovery code. ChallengeVerifyCommand picks the SMS or
 * TOTP request from the session's ChallengeType. Each server call follows one pattern: return if
 * IsBusy, set it, send the request, then branch in the callback. Success goes on to the next step,
 * a logged-out response logs out and reports an expired session, and any other failure shows the
 * response; IsBusy is cleared in finally. A successful code check hands off to the base
 * ContinueLogin, while a recovery-code check goes to the success page.
 */
using System;
using System.Windows.Input;
using static CalbeNex.App;
using CalbeNex.Common.Enums;
using CalbeNex.Models;
using static CalbeNex.Services.CommonService;
using CalbeNex.Utilities;
using CalbeNex.ViewModels;
using Xamarin.Forms;

namespace CalbeNex.ViewModels
{
    public class MFAChallangePageViewModel : BaseMFAViewModel
    {

        private ICommand _resendCommand;
        private ICommand _recoveryCodeHelpCommand;
        private ICommand _challengeVerifyCommand;
        private ICommand _verifyRecoveryCommand;
        private ICommand _forgotRecoverytoEmailCOmmand;
        private string _verificationCodeMessage;
        private string _verificationCode;
        private bool _isEnabledButton;
        /// <summary>
        /// Prompt text, set once in the constructor according to the challenge channel.
        /// </summary>
        public string VerificationCodeMessage
        {
            get
            {
                return _verificationCodeMessage;
            }
            set
            {
                SetProperty(ref _verificationCodeMessage, value);
            }
        }

        public string VerificationCode
        {
            get
            {
                return _verificationCode;
            }
            set
            {
                SetProperty(ref _verificationCode, value);
                // Enables verification only at exactly six characters: 12345 keeps it off, 123456
                // turns it on, and a seventh character turns it off again.
                IsEnabledButton = (!string.IsNullOrEmpty(value) && value.Length == 6);

            }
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

        /// <summary>
        /// Keeps the login view model so ContinueLogin can finish sign-in, and starts with
        /// verification disabled and a resend count of zero.
        /// </summary>
        public MFAChallangePageViewModel(LoginPageViewModel loginPageViewModel)
        {
            LoginPageVM = loginPageViewModel;
            IsEnabledButton = false;
            resendCount = 0;
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                TabletBaseStackLayoutContainerMargin = new Thickness(0, -40, 0, 0);
            }

            // An SMS challenge shows the sent-code message with its placeholder replaced by the
            // MFA details' AuthenticatorName; any other channel shows the authenticator-app
            // prompt.
            VerificationCodeMessage = UserSession.CurrentUserInfo.MFADetails.ChallengeType == MFAChannels.SMS.ToString("d") ?
                                       CultureUtility.GetResxNameByValue("MFA_VERIFICATION_CODE_SENT").Replace("##REPLACEWITHMOBILENUMBER", UserSession.CurrentUserInfo.MFADetails.AuthenticatorName)
                                       : CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_ENTER_CODE_AUTHENTICATOP_APP");
        }

        public ICommand ResendCommand
        {
            get
            {
                // Each of the first SMSCOUNTATTEMPT presses counts a resend, hides the resend
                // control, shows the resend message and restarts the 30-second countdown. From the
                // eleventh press on, the control stays visible and no countdown starts. Either way
                // a new code is requested, unless another request is already running.
                return _resendCommand ?? (_resendCommand = new Command(obj =>
                {
                    try
                    {
                        if (resendCount < SMSCOUNTATTEMPT)
                        {
                            resendCount++;
                            IsResendVisible = false;
                            IsResendMessageVisible = true;
                            StartTimer();
                        }
                        else
                        {
                            IsResendVisible = true;
                        }
                        ResendSignInChallengeCode();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _resendCommand = value;
            }
        }
        public ICommand RecoveryCodeHelpCommand
        {
            get
            {
                // Opens the recovery-code help page on this page's navigation stack.
                return _recoveryCodeHelpCommand ?? (_recoveryCodeHelpCommand = new Command(obj =>
                {
                    try
                    {
                        AppNavigationService.NavigateToCustomStack(this, new MFARecoveryCodePageViewModel());
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _recoveryCodeHelpCommand = value;
            }
        }
        public ICommand ChallengeVerifyCommand
        {
            get
            {
                // The channel is read from the session when the command runs, not taken from the
                // constructor.
                return _challengeVerifyCommand ?? (_challengeVerifyCommand = new Command(obj =>
                {
                    try
                    {
                        if (UserSession.CurrentUserInfo.MFADetails.ChallengeType == MFAChannels.SMS.ToString("d"))
                        {
                            CompleteSMSChallenge();
                        }
                        else
                        {
                            CompleteTOTPChallenge();
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _challengeVerifyCommand = value;
            }
        }
        public ICommand VerifyRecoveryCommand
        {
            get
            {
                return _verifyRecoveryCommand ?? (_verifyRecoveryCommand = new Command(obj =>
                {
                    try
                    {
                        VerifySignInWithRecovery();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _verifyRecoveryCommand = value;
            }
        }

        public ICommand ForgotRecoverytoEmailCOmmand
        {
            get
            {
                // Asks the server to email the recovery code again.
                return _forgotRecoverytoEmailCOmmand ?? (_forgotRecoverytoEmailCOmmand = new Command(obj =>
                {
                    try
                    {
                        ResendRecoveryCodeToMail();
                    }
                    catch (Exception ex)
                    {
                        LoggerService.LogException(ex);
                    }
                }, _ => !IsBusy));
            }
            set
            {
                _forgotRecoverytoEmailCOmmand = value;
            }
        }
        /// <summary>
        /// Checks the code on the device before any call. An empty code shows the code-sent message
        /// with its mobile-number placeholder blanked. A length other than six shows the validation
        /// message. The IsBusy check comes after these checks, so the messages still appear while a
        /// call is running.
        /// </summary>
        private void CompleteSMSChallenge()
        {
            if (string.IsNullOrEmpty(VerificationCode))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_SENT_ON_MOBILE").Replace("##MobileNumber##", string.Empty));
                return;
            }
            else if (VerificationCode.Length != 6)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_VALIDATION_MSG"));
                return;
            }

            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            // The request carries only the entered code and the session's logged-on user.
            CompleteSMSChallengeRequest request = new CompleteSMSChallengeRequest
            {
                MFASMSEnrollmentInputData = new MFASMSEnrollmentInputData
                {
                    VerificationCode = VerificationCode
                },
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "CompleteSMSChallengeRequest", (CompleteSMSChallengeResponse response) =>
            {
                try
                {
                    // On success, the remember-device choice is stored and the session's recovery
                    // code is copied into RecoveryCode before login continues.
                    if (response.ResultSuccess)
                    {
                        RememberDevice();
                        RecoveryCode = UserSession.CurrentUserInfo.MFADetails.RecoveryCode;
                        ContinueLogin();
                    }
                    else if (response.IsLoggedOut)
                    {
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired"), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    // Runs on every outcome, including exceptions, so the page never stays busy;
                    // the button comes back on because IsBusy has just been cleared.
                    IsBusy = false;
                    IsEnabledButton = !IsBusy;
                }
            });
        }

        /// <summary>
        /// Applies the same checks as the SMS path, except that an empty code brings up the
        /// authenticator-app prompt.
        /// </summary>
        private void CompleteTOTPChallenge()
        {
            if (string.IsNullOrEmpty(VerificationCode))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_ENTER_CODE_AUTHENTICATOP_APP"));
                return;
            }
            else if (VerificationCode.Length != 6)
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_ENROLLMENT_VERIFICATION_CODE_VALIDATION_MSG"));
                return;
            }

            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            CompleteTOTPChallengeRequest request = new CompleteTOTPChallengeRequest
            {
                MFATOTPChallangeInputData = new MFATOTPInputData
                {
                    VerificationCode = VerificationCode
                },
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "CompleteTOTPChallengeRequest", (CompleteTOTPChallengeResponse mfaResponse) =>
            {
                try
                {
                    // Success needs both ResultSuccess and a Completed authentication status. A
                    // successful response with any other status falls through to the logged-out
                    // check and then to ShowMessage.
                    if (mfaResponse.ResultSuccess && mfaResponse.MFADetails.AuthenticationStatus == Common.Enums.AuthenticationStatus.Completed)
                    {
                        RecoveryCode = UserSession.CurrentUserInfo.MFADetails.RecoveryCode;
                        ContinueLogin();
                    }
                    else if (mfaResponse.IsLoggedOut)
                    {
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired"), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(mfaResponse);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                    IsEnabledButton = !IsBusy;
                }
            });
        }

        /// <summary>
        /// Requests a new SMS sign-in code, naming the user by email address. Afterwards only
        /// IsBusy is reset; the button state and countdown stay as ResendCommand left them.
        /// </summary>
        private void ResendSignInChallengeCode()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            ResendSignInChallengeCodeRequest request = new ResendSignInChallengeCodeRequest
            {
                MFASMSEnrollmentInputData = new MFASMSEnrollmentInputData
                {
                    UserName = UserSession.CurrentUserInfo.EmailAddress,
                },
                LoggedonUser = UserSession.LoggedonUser
            };

            ServiceCaller.CallHostService(request, "ResendSignInChallengeCodeRequest", (ResendSignInChallengeCodeResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        // Shows the server's own resend text under the localized Result title.
                        DialogService.InfoDailog(response.ResendMessage, CultureUtility.GetResxNameByValue("Result"));
                    }
                    else if (response.IsLoggedOut)
                    {
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired"), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Sends the typed recovery code; an empty one shows a prompt and sends nothing.
        /// </summary>
        private void VerifySignInWithRecovery()
        {
            if (string.IsNullOrEmpty(RecoveryCode))
            {
                DialogService.InfoDailog(CultureUtility.GetResxNameByValue("MFA_RECOVERY_SIGNIN_MSG1"));
                return;
            }

            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            VerifySignInWithRecoveryRequest request = new VerifySignInWithRecoveryRequest
            {
                MFASMSEnrollmentInputData = new MFASMSEnrollmentInputData
                {
                    RecoveryCode = RecoveryCode
                },
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "VerifySignInWithRecoveryRequest", (VerifySignInWithRecoveryResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        IsBusy = false;
                        RememberDevice();

                        // The server returns a new recovery code, which replaces both the bound
                        // RecoveryCode and the session copy before navigation.
                        RecoveryCode = response.RecoveryCode;
                        UserSession.CurrentUserInfo.MFADetails.RecoveryCode = RecoveryCode;
                        NavigateToMFASuccess();
                    }
                    else if (response.IsLoggedOut)
                    {
                        CommonFunction.Logout(this);
                        DialogService.InfoDailog(CultureUtility.GetResxNameByValue("Your_session_has_expired"), "Alert");
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                    IsEnabledButton = !IsBusy;
                }
            });
        }
        /// <summary>
        /// Pushes the success page onto this page's custom navigation stack.
        /// </summary>
        private void NavigateToMFASuccess()
        {
            AppNavigationService.NavigateToCustomStack(this, new MFASuccessPageViewModel());
        }
        /// <summary>
        /// Identifies the user by the MFA details' UniqueIdentityMappingID instead of an email
        /// address.
        /// </summary>
        private void ResendRecoveryCodeToMail()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            ResendRecoveryCodeToMailRequest request = new ResendRecoveryCodeToMailRequest
            {

                UniqueIdentityMappingID = UserSession.CurrentUserInfo.MFADetails.UniqueIdentityMappingID,
                LoggedonUser = UserSession.LoggedonUser
            };
            ServiceCaller.CallHostService(request, "ResendRecoveryCodeToMailRequest", (ResendRecoveryCodeToMailResponse response) =>
            {
                try
                {
                    if (response.ResultSuccess)
                    {
                        DialogService.InfoDailog(response.ResendMessage, CultureUtility.GetResxNameByValue("Result"));
                        // The returned recovery code is stored only in the session, not in the
                        // RecoveryCode property. Any unsuccessful response is passed to
                        // ShowMessage.
                        UserSession.CurrentUserInfo.MFADetails.RecoveryCode = response.RecoveryCode;
                    }
                    else
                    {
                        DialogService.ShowMessage(response);
                    }
                }
                catch (Exception ex)
                {
                    LoggerService.LogException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }


    }
}
