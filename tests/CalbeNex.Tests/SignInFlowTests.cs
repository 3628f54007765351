// Sign-in jobs beyond the password path, each from the app's start in the host stand-in.
// The server answers one file per operation: a flow that needs another sign-in answer swaps
// data/loginrequest.<case>.json (or another variant) into the served copy, as TestSession.SignIn does.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using CalbeNex.Droid;
using Xunit;
using static CalbeNex.Tests.TestSession;

namespace CalbeNex.Tests
{
    /// <summary>
    /// Drives each sign-in path other than the plain password one through a freshly started
    /// AndroidHost, then checks what the screens show and which requests the local server received.
    /// Answer and Restore change the server's reply for one operation by copying a file from the
    /// data folder over the served copy; LogIn builds on Answer to choose the sign-in reply and
    /// type its address. Most tests note TestSession.Server.Received.Count before the step under
    /// test and pass it to SentSince, so earlier requests are not matched. Tests that swap a reply
    /// other than the sign-in one put it back in a finally block.
    /// </summary>
    [Collection("Forms")]
    public class SignInFlowTests
    {
        /// <summary>
        /// Address typed by the tests that don't use LogIn; it also appears in the SSO request
        /// bodies and in the remembered-device store written below.
        /// </summary>
        const string User = "alice.walker@example.com";

        /// <summary>Serves data/<paramref name="file"/> as the answer to <paramref name="operation"/>.</summary>
        static void Answer(string operation, string file)
        {
            // The discarded read makes TestSession.Server's getter run before the served folder is
            // written, so callers such as MfaRememberedDevice need no read of their own.
            _ = TestSession.Server;
            // Overwrite is on, so a second swap for the same operation replaces the first; for
            // example Answer("loginrequest", "loginrequest.mfasetup.json") serves that file as
            // loginrequest.json until another Answer or Restore for that operation.
            File.Copy(Path.Combine(TestSession.Data, file), Path.Combine(TestSession.Served, operation + ".json"), true);
        }

        /// <summary>Serves data/<paramref name="operation"/>.json again, or the default answer where there is none.</summary>
        static void Restore(string operation)
        {
            // When the data folder has a plain operation.json it is copied back over any variant;
            // otherwise the served copy is deleted, and File.Delete does nothing if it was never
            // there.
            if (File.Exists(Path.Combine(TestSession.Data, operation + ".json")))
                Answer(operation, operation + ".json");
            else
                File.Delete(Path.Combine(TestSession.Served, operation + ".json"));
        }

        /// <summary>A first start: the data centre, E-mail and Password, Log In with the sign-in answer data/loginrequest.<paramref name="user"/>.json.</summary>
        static AndroidHost LogIn(string user, string dataCentre = "United States")
        {
            // The swapped sign-in reply stays in place after this returns; tests that later need
            // the plain reply serve loginrequest.json themselves.
            Answer("loginrequest", "loginrequest." + user + ".json");
            // The address is read from the same file that is served, so the typed e-mail matches
            // the account in the reply; a file without EmailAddress makes GetProperty throw before
            // the app starts.
            var email = JsonDocument.Parse(File.ReadAllText(Path.Combine(TestSession.Data, "loginrequest." + user + ".json"))).RootElement.GetProperty("EmailAddress").GetString();
            // StoreFile null makes this a first start, beginning at the data centre choice that
            // the taps below expect.
            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap " + dataCentre);
            host.Run("tap E-mail and Password");
            host.Run("type LoginPageUserNameEntry " + email);
            host.Run("type LoginPagePasswordEntry " + TestSession.Password);
            host.Run("tap Log In");
            return host;
        }


        /// <summary>
        /// True once the application's main page is the signed-in MainPage view; tests pass
        /// host.Transcript as the failure message so a miss shows the screens that led to it.
        /// </summary>
        static bool OnDashboard(AndroidHost host) => host.Application.MainPage is CalbeNex.Views.MainPage;

        [Fact]
        public void Sso_SignsInThroughTheSignInStandInAndReachesTheDashboard()
        {
            _ = TestSession.Server;
            // Counted before the app starts, so every request of the flow, the user configuration
            // lookup included, comes after the mark.
            int mark = TestSession.Server.Received.Count;
            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap United States");
            Assert.Contains("== SsoLoginPage", host.Run("tap Single Sign On"));
            // Tapping the login button with the UPN still empty must raise the validation alert;
            // OK dismisses it so the field can be filled.
            Assert.Contains("Enter a valid email address or UPN.", host.Run("tap SSOLoginPageLoginButton"));
            host.Run("OK");
            host.Run("type SSOLoginPageUserNameEntry " + User);
            host.Run("tap SSOLoginPageLoginButton");

            var sent = SentSince(mark);
            // Both requests must carry the typed UPN and the build version; the login request must
            // also name the provider.
            Assert.Contains(sent, r => r.Operation == "SSOUserConfigurationRequest" && r.Body.Contains("\"Upn\":\"" + User + "\"") && r.Body.Contains("\"BuildVersionNo\":\"1.0.0\""));
            Assert.Contains(sent, r => r.Operation == "SSOLoginRequest" && r.Body.Contains("\"Upn\":\"" + User + "\"") && r.Body.Contains("\"Provider\":\"northwind-saml\"")
                && r.Body.Contains("\"BuildVersionNo\":\"1.0.0\""));
            // The host gets the provider's claims themselves: the stand-in's username claim and its value.
            Assert.Contains(sent, r => r.Operation == "SSOLoginRequest" && r.Body.Contains("https://velvanix.autho.com/username") && r.Body.Contains("northwind-saml|stand-in|" + User));
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void Pin_RegistersTheDeviceThenTheNextStartSignsInWithThePin()
        {
            _ = TestSession.Server;
            // One store path shared by both starts carries the registration from the first into
            // the second; the GUID keeps it apart from other runs.
            var store = Path.Combine(Path.GetTempPath(), "calbenex-pin-" + Guid.NewGuid() + ".json");
            int mark = TestSession.Server.Received.Count;
            var host = AndroidHost.Start(new HostSettings { StoreFile = store });
            host.Run("tap United States");
            // Choosing PIN must show the registration code before the device is registered.
            Assert.Contains("PinRegistrationPageRegistrationCodeLabel: K7Q2-9XM4", host.Run("tap PIN"));
            host.Run("tap PinRegistrationPageSwitch");
            Assert.Contains("== PinLoginPage ==", host.Run("tap Continue"));
            host.Stop();

            // Starting again with the same store must open straight onto the PIN login page.
            host = AndroidHost.Start(new HostSettings { StoreFile = store });
            Assert.Contains("== PinLoginPage ==", host.Show());
            // Typing the four-digit PIN alone is enough to sign in; no button is tapped.
            host.Run("type PinLoginPageUserPinEntry 4821");

            var sent = SentSince(mark);
            // The next start sends the device footprint the PIN was registered with, kept in the device's secure storage.
            var footprint = System.Text.RegularExpressions.Regex.Match(sent.First(r => r.Operation == "RegistrationCodeRequest").Body, "\"DeviceFootPrint\":\"[^\"]+\"").Value;
            Assert.Contains(sent, r => r.Operation == "DeviceRegisteredRequest");
            Assert.Contains(sent, r => r.Operation == "LoginPinRequest" && r.Body.Contains("\"Pin\":\"4821\"") && footprint != "" && r.Body.Contains(footprint));
            Assert.True(OnDashboard(host), host.Transcript);
            File.Delete(store);
        }

        [Fact]
        public void ForgotPassword_SendsTheUserAndShowsTheServersMessage_EmptyUserRefused()
        {
            _ = TestSession.Server;
            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap United States");
            host.Run("tap E-mail and Password");
            host.Run("type LoginPageUserNameEntry " + User);
            // The address typed on the login page must be carried into the forgot password field,
            // shown quoted in the page dump.
            Assert.Contains("ForgotPasswordPageUserNameEntry: \"" + User + "\"", host.Run("tap Forgot Your Password?"));
            // Marked after navigation so only Submit's request is checked.
            int mark = TestSession.Server.Received.Count;

            Assert.Contains("A link to reset your password has been sent to your e-mail address.", host.Run("tap Submit"));
            Assert.Contains(SentSince(mark), r => r.Operation == "ResetPasswordRequest" && r.Body.Contains("\"EmailAddress\":\"" + User + "\""));

            host.Run("OK");
            // Typing nothing clears the field; the fresh mark lets DoesNotContain prove the
            // refused Submit sent nothing, while the earlier reset request is left out.
            host.Run("type ForgotPasswordPageUserNameEntry ");
            mark = TestSession.Server.Received.Count;
            // Compared ignoring case, so only the wording of the message is held fixed.
            Assert.Contains("Please enter your user name.", host.Run("tap Submit"), StringComparison.OrdinalIgnoreCase);
            Assert.DoesNotContain(SentSince(mark), r => r.Operation == "ResetPasswordRequest");
        }

        [Fact]
        public void TemporaryPassword_IsChangedWithTheValuesEnteredThenSignsInWithTheNewOne_EmptyFieldRefused()
        {
            _ = TestSession.Server;
            // The firsttime reply sends the app to the reset password page instead of the
            // dashboard.
            var host = LogIn("firsttime");
            Assert.Contains("== ResetPasswordPage", host.Show());
            // Continue with every field empty must be refused with the current password message.
            Assert.Contains("Please provide your current password..", host.Run("tap Continue"));
            host.Run("OK");
            host.Run("type ResetPasswordCurrentPassswordEntry " + TestSession.Password);
            host.Run("type ResetPasswordNewPassswordEntry Walker#2027");
            host.Run("type ResetPasswordReEnterPasswordEntry Walker#2027");
            // The plain reply is served before Continue because the app signs in again with the
            // new password; left on firsttime, that sign-in would be served the first-time reply
            // again.
            Answer("loginrequest", "loginrequest.json");
            int mark = TestSession.Server.Received.Count;

            Assert.Contains("Reset Password Successful", host.Run("tap Continue"));
            host.Run("OK");

            var sent = SentSince(mark);
            Assert.Contains(sent, r => r.Operation == "TempPasswordChangeRequest" && r.Body.Contains("\"CurrentPassword\":\"" + TestSession.Password + "\"")
                && r.Body.Contains("\"NewPassword\":\"Walker#2027\"") && r.Body.Contains("\"ConfirmNewPassword\":\"Walker#2027\""));
            // The second sign-in must use the new password, not the one typed in LogIn.
            Assert.Contains(sent, r => r.Operation == "loginrequest" && r.Body.Contains("\"Password\":\"Walker#2027\""));
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void MfaChallenge_ChecksTheCodeThenVerifiesItAndContinuesToTheDashboard()
        {
            _ = TestSession.Server;
            // The mfachallenge reply leads to the SMS challenge page, which must show the masked
            // number and no update notice.
            var host = LogIn("mfachallenge");
            var page = host.Show();
            Assert.Contains("== MFAChallangePage", page);
            Assert.Contains("A verification code was sent to +1 ***-***-0142", page);
            Assert.DoesNotContain("A new version is available", page);

            // A five-digit code must raise an alert; the mark is taken after its OK, so only the
            // six-digit attempt is looked for.
            host.Run("type MFAChallangeCodeEntry 12345");
            Assert.Contains("Alert", host.Run("tap Verify"));
            host.Run("OK");
            int mark = TestSession.Server.Received.Count;
            host.Run("type MFAChallangeCodeEntry 123456");
            host.Run("tap Verify");

            Assert.Contains(SentSince(mark), r => r.Operation == "CompleteSMSChallengeRequest" && r.Body.Contains("\"VerificationCode\":\"123456\""));
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void MfaRecoveryCode_SignsInWithTheCodeAndShowsTheNewOne()
        {
            _ = TestSession.Server;
            var host = LogIn("mfachallenge");
            // The same challenge reply is reused; the help label switches to recovery code entry
            // instead of the SMS code.
            Assert.Contains("== MFARecoveryCodePage", host.Run("tap MFARecoveryCodeHelpLabel"));
            int mark = TestSession.Server.Received.Count;
            host.Run("type MFARecoveryCodeEntry RC-OLD-1111");

            // The returned screen is kept to check that the success page shows a new recovery
            // code, not the one typed.
            var success = host.Run("tap Verify");

            Assert.Contains(SentSince(mark), r => r.Operation == "VerifySignInWithRecoveryRequest" && r.Body.Contains("\"RecoveryCode\":\"RC-OLD-1111\""));
            Assert.Contains("== MFASuccessPage", success);
            Assert.Contains("RC-7Q2X-9M4K", success);
        }

        [Fact]
        public void MfaRememberedDevice_CountsForThirtyDaysFromTheDayItWasRemembered()
        {
            // Answer already reads TestSession.Server, so no separate read is needed; the plain
            // reply serves both passes.
            Answer("loginrequest", "loginrequest.json");
            // Two cases around the thirty-day rule: a date remembered today must send
            // IsMFACookiePresent true, one from 31 days back must send false.
            foreach (var (daysAgo, present) in new[] { (0, "true"), (31, "false") })
            {
                var store = Path.Combine(Path.GetTempPath(), "calbenex-mfa-" + Guid.NewGuid() + ".json");
                // Two-digit day, English month abbreviation and four-digit year, fixed to en-US so
                // the month name does not follow the machine's culture.
                var day = DateTime.Now.AddDays(-daysAgo).ToString("dd-MMM-yyyy", new System.Globalization.CultureInfo("en-US"));
                // Each store entry maps a key to a two-item array, storage kind then value, the
                // same shape read back in SignInTests; a fresh file per pass keeps the passes
                // apart.
                File.WriteAllText(store, "{\"SecureStorage.MFARememberedUser\":[\"SecureStorage\",\"" + User + "\"],\"SecureStorage.MFARememberedUserDATE\":[\"SecureStorage\",\"" + day + "\"]}");
                int mark = TestSession.Server.Received.Count;
                var host = AndroidHost.Start(new HostSettings { StoreFile = store });
                host.Run("tap United States");
                host.Run("tap E-mail and Password");
                host.Run("type LoginPageUserNameEntry " + User);
                host.Run("type LoginPagePasswordEntry " + TestSession.Password);
                host.Run("tap Log In");
                // The flag is matched as a bare JSON boolean, e.g. "IsMFACookiePresent":false for
                // the 31-day pass.
                Assert.Contains(SentSince(mark), r => r.Operation == "loginrequest" && r.Body.Contains("\"IsMFACookiePresent\":" + present));
                // Stopping and deleting before the next pass keeps each pass to its own host and
                // store.
                host.Stop();
                File.Delete(store);
            }
        }

        [Fact]
        public void MfaSetupBySms_ListsTheCountriesSendsTheNumberAndTheCode()
        {
            _ = TestSession.Server;
            // The mfasetup reply opens the setup notice; Continue leads on to choosing a method.
            var host = LogIn("mfasetup");
            Assert.Contains("== MFASetupMessagePage", host.Show());
            host.Run("tap Continue");
            host.Run("tap MFAAddtionalSetupSelectTypeEntry");
            host.Run("tap Text message (SMS)");
            // Opening the country list returns it, each entry shown as a name with its dialling
            // code.
            var countries = host.Run("tap MFAAddtionalSetupCountryEntry");
            Assert.Contains("United Kingdom (+44)", countries);
            Assert.Contains("Germany (+49)", countries);
            // The country is picked by name; its code +44 must then be sent apart from the number
            // typed.
            host.Run("tap United Kingdom");
            int mark = TestSession.Server.Received.Count;
            host.Run("type MFAAddtionalSetupPhoneNumberEntry 7700900123");

            // Next sends the enrollment and must open the SMS code page.
            Assert.Contains("== MFASMSEnrollmentCodePage", host.Run("tap Next"));
            host.Run("type MFASMSENrollmentCodeEntry 654321");
            var success = host.Run("tap Verify");

            var sent = SentSince(mark);
            Assert.Contains(sent, r => r.Operation == "MFASMSEnrollmentRequest" && r.Body.Contains("\"CountryCode\":\"+44\"") && r.Body.Contains("\"MobileNumber\":\"7700900123\""));
            Assert.Contains(sent, r => r.Operation == "SMSEnrollmentConfirmationRequest" && r.Body.Contains("\"VerificationCode\":\"654321\""));
            // The success screen must show the new recovery code.
            Assert.Contains("RC-4K8P-1S6D", success);
            // Continue on the success page ends setup and lands on the dashboard.
            host.Run("tap Continue");
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void MfaSetupByApp_ShowsTheKeyAndVerifiesTheAppsCode()
        {
            _ = TestSession.Server;
            var host = LogIn("mfasetup");
            host.Run("tap Continue");
            host.Run("tap MFAAddtionalSetupSelectTypeEntry");
            host.Run("tap Authentication app");
            // Next with the authentication app chosen must show the key to enter in the app.
            Assert.Contains("lblAuthCode: JBSWY3DPEHPK3PXP", host.Run("tap Next"));
            host.Run("tap MFAAuthSetupNextButton");
            int mark = TestSession.Server.Received.Count;
            host.Run("type MFAAuthCodeEnterCode 246810");

            var success = host.Run("tap btnVerifyAppcode");

            // The verification must carry the typed code together with UniqueIdentityMappingID
            // 9001.
            Assert.Contains(SentSince(mark), r => r.Operation == "VerifyAuthenticatorCodeRequest" && r.Body.Contains("\"VerificationCode\":\"246810\"") && r.Body.Contains("\"UniqueIdentityMappingID\":9001"));
            Assert.Contains("RC-2M5T-8W3L", success);
        }

        [Fact]
        public void MfaReset_SendsThePasswordFromTheSecurityPageAndSignsOut()
        {
            // The visible variant makes the reset option appear; the finally block restores the
            // reply even when an assertion fails.
            Answer("MFAResetTabVisibilityRequest", "MFAResetTabVisibilityRequest.visible.json");
            try
            {
                var host = TestSession.OpenMenu("security", "mfaenrolled");
                // The reset option sits behind the more tabs button.
                host.Run("tap moreTabsImageButton");
                host.Run("tap Reset Authentication");
                Assert.Contains("Entry SecurityMFAResetPasswrodEntry", host.Show());
                host.Run("type SecurityMFAResetPasswrodEntry " + TestSession.Password);
                int mark = TestSession.Server.Received.Count;

                // A successful reset must sign out to the login page and send the password typed
                // on the security page.
                Assert.Contains("== LoginPage", host.Run("tap SecurityResetMFAButton"));
                Assert.Contains(SentSince(mark), r => r.Operation == "ResetMFAEnrollmentRequest" && r.Body.Contains("\"UniqueIdentityMappingID\":9001")
                    && r.Body.Contains("\"Password\":\"" + TestSession.Password + "\""));
            }
            finally
            {
                Restore("MFAResetTabVisibilityRequest");
            }
        }

        [Fact]
        public void Gdpr_ShowsTheAgreementInTheChosenLanguageAndSendsTheAcceptance_DeclineReturnsToLogin()
        {
            _ = TestSession.Server;
            // The gdpr account signs in against the Europe data centre and first gets the
            // agreement page in English.
            var host = LogIn("gdpr", "Europe");
            var page = host.Show();
            Assert.Contains("== GDPRPage", page);
            Assert.Contains("Northwind Health processes your personal data under the GDPR.", page);
            // Continue without accepting is refused, and OK returns to the login page rather than
            // the agreement.
            Assert.Contains("You must accept the agreement to use the VMS.", host.Run("tap Continue"));
            Assert.Contains("== LoginPage", host.Run("OK"));

            // Only the password is retyped; the address is expected to remain from the first
            // attempt, and the sign-in leads to the agreement again.
            host.Run("type LoginPagePasswordEntry " + TestSession.Password);
            host.Run("tap Log In");
            // Tapping the current language opens the list that offers Deutsch.
            Assert.Contains("Deutsch", host.Run("tap English"));
            // Marked before choosing Deutsch so the text request with LanguageID 3 is the one made
            // by that choice.
            int mark = TestSession.Server.Received.Count;
            var german = host.Run("tap Deutsch");
            Assert.Contains("Northwind Health verarbeitet Ihre Daten nach der DSGVO.", german);
            Assert.Contains("GDPRContinueButton: Weiter", german);
            // Acceptance needs the radio button; Weiter is the German label of the continue
            // button.
            host.Run("tap AckRadioButton");
            host.Run("tap Weiter");

            var sent = SentSince(mark);
            Assert.Contains(sent, r => r.Operation == "EulaTextRequest" && r.Body.Contains("\"LanguageID\":3"));
            // The acceptance is recorded in the language whose agreement was shown.
            Assert.Contains(sent, r => r.Operation == "EulaAcceptRequest" && r.Body.Contains("\"AcceptGDPREula\":true") && r.Body.Contains("\"LanguageID\":3"));
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void PrivacyPolicy_ShowsTheTextAndAsksForTheChosenLanguage()
        {
            _ = TestSession.Server;
            var host = AndroidHost.Start(new HostSettings { StoreFile = null });
            host.Run("tap United States");
            // The privacy policy is reached before signing in, right after the data centre is
            // chosen, and opens with its text.
            Assert.Contains("Ixsario VMS keeps your personal data only to run the VMS.", host.Run("tap Privacy Policy"));
            var languages = host.Run("tap PrivacyPolicyPageSelectionEntry");
            Assert.Contains("Français", languages);
            int mark = TestSession.Server.Received.Count;

            // Picking Deutsch must request the policy again with LanguageID 3, the same identifier
            // the GDPR test expects for German.
            host.Run("tap Deutsch");

            Assert.Contains(SentSince(mark), r => r.Operation == "PrivacyPolicyRequest" && r.Body.Contains("\"LanguageID\":3"));
            Assert.Contains("== LoginPage", host.Run("tap Close"));
        }

        [Fact]
        public void CustomRole_ListsTheRolesAndSwitchesToThePickedOne()
        {
            _ = TestSession.Server;
            // The roles reply opens the role picker, listing each role with its organisation.
            var host = LogIn("roles");
            var page = host.Show();
            Assert.Contains("== SelectCustomeRolePage", page);
            Assert.Contains("Manager: Northwind Health", page);
            Assert.Contains("Supplier: Fabrikam Staffing", page);
            int mark = TestSession.Server.Received.Count;

            // Tapping a role must send SwitchRoleRequest with the user's identifier and UserRoleID
            // 1, then reach the dashboard.
            host.Run("tap Resource: Contoso Retail");

            Assert.Contains(SentSince(mark), r => r.Operation == "SwitchRoleRequest" && r.Body.Contains("\"UserID\":\"c41d7a90-2b6e-4f1a-9e33-7d5c2a1b0f02\"") && r.Body.Contains("\"UserRoleID\":1"));
            Assert.True(OnDashboard(host), host.Transcript);
        }

        [Fact]
        public void Division_IsPickedBeforeTheEngagementsWhenTheUserHasSeveral()
        {
            // The variant with several divisions makes the engagements menu ask for a division
            // first; the finally block puts the plain reply back for later tests.
            Answer("GetDivisionsRequest", "GetDivisionsRequest.divisions.json");
            try
            {
                var host = TestSession.OpenMenu("viewengagement");
                // The screen returned after Cancel must list the divisions.
                var page = host.Run("Cancel");
                Assert.Contains("North Division", page);
                Assert.Contains("West Division", page);
                int mark = TestSession.Server.Received.Count;

                // Tapping a division must filter the engagement list by its ClientID, 311 for this
                // one, and open the list page.
                host.Run("tap South Division");

                Assert.Contains(SentSince(mark), r => r.Operation == "FilterManagerEngagementListRequest" && r.Body.Contains("\"ClientID\":311"));
                Assert.Contains("== ManageEngagementListPage", host.Show());
            }
            finally
            {
                Restore("GetDivisionsRequest");
            }
        }

        [Fact]
        public void Welcome_OpensTheEnrollmentOfAResourceNotYetEnrolled()
        {
            _ = TestSession.Server;
            // Marked before LogIn because the welcome request is sent during the sign-in itself.
            int mark = TestSession.Server.Received.Count;
            var page = LogIn("enrolling").Show();

            // The welcome request must send EnrollmentID 5501, and the result is the enrollment
            // page with its greeting and video link.
            Assert.Contains(SentSince(mark), r => r.Operation == "WelcomeRequest" && r.Body.Contains("\"EnrollmentID\":5501"));
            Assert.Contains("== BaseEnrollmentPage", page);
            Assert.Contains("Welcome to Northwind Health, Rita", page);
            Assert.Contains("Watch the enrollment video", page);
        }

        [Fact]
        public void SignOut_LandsOnLoginPage_AndTheFourthOffersToRateTheApp()
        {
            // The first sign-in comes from TestSession.SignIn; later passes start on the login
            // page left by the previous logout.
            var host = TestSession.SignIn();
            for (int i = 1; i <= 4; i++)
            {
                if (i > 1)
                {
                    // Only the password is retyped, so the address is expected to survive each
                    // logout.
                    host.Run("type LoginPagePasswordEntry " + TestSession.Password);
                    host.Run("tap Log In");
                }
                host.Run("menu");
                var login = host.Run("tap Logout");
                Assert.Contains("== LoginPage", login);
                // The rating prompt must appear on the fourth logout only; for i from 1 to 3 the
                // button must be absent.
                Assert.Equal(i == 4, login.Contains("RatingAppRateNowButton"));
                Assert.DoesNotContain("A new version is available", login);
            }
            // Checked over every received request, not from a mark, so any logout in the run
            // satisfies it.
            Assert.Contains(TestSession.Server.Received, r => r.Operation == "LogoutRequest");

            // Rate Now must hide the prompt and store NeverRemind as the string "true" in the
            // application properties.
            host.Run("tap Rate Now");
            Assert.DoesNotContain("RatingAppRateNowButton", host.Show());
            Assert.Equal("true", host.Application.Properties["NeverRemind"]);
        }
    }
}
