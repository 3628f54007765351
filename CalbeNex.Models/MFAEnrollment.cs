/*
 * Request and response types for multi-factor authentication: SMS enrollment and resends,
 * authenticator-app (TOTP) setup and verification, sign-in challenges, recovery codes and MFA
 * reset. MFADetails is the shared state that several responses return, and many responses add an
 * IsLoggedOut flag on top of ResponseBase. Where a constructor is shown it creates the nested
 * object, so that object starts non-null. CompleteTOTPChallengeResponse.MFADetails and
 * ResendSMSEnrollmentOTPResponse.MFASMSData have no initializer and stay null until they are set.
 */
using System.Collections.Generic;
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    /// <summary>
    /// Sign-in MFA state returned by the new-user message, SMS and TOTP challenge, resend, recovery
    /// sign-in and recovery-mail responses.
    /// </summary>
    public class MFADetails
    {        
        public bool ShowMFAEnrollmentForNewUser { get; set; }

        public string MFAToken { get; set; }        

        public AuthenticationStatus AuthenticationStatus { get; set; }

        public string ChallengeType { get; set; }

        public string OobCode { get; set; }

        public string AuthenticatorName { get; set; }

        /// <summary>
        /// Plain int, so it reads zero when unset, and the same-named property is sent on the
        /// recovery-mail, authenticator-verify and reset requests.
        /// </summary>
        public int UniqueIdentityMappingID { get; set; }

        public bool MFAEnabled { get; set; }

        public string RecoveryCode { get; set; }        
    }

    /// <summary>
    /// The constructor creates MFASMSEnrollmentData, so callers can fill its fields without a null
    /// check.
    /// </summary>
    public class MFASMSEnrollmentResponse : ResponseBase
    {
        public MFASMSEnrollmentResponse()
        {
            MFASMSEnrollmentData = new MFASMSEnrollmentData();
        }

        public MFASMSEnrollmentData MFASMSEnrollmentData { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Result of an SMS enrollment step, returned by MFASMSEnrollmentResponse and also held by
    /// ResendSMSEnrollmentOTPResponse.
    /// </summary>
    public class MFASMSEnrollmentData
    {
        public string RecoveryCode { get; set; }

        public string MaskedMobileNumber { get; set; }

        public string EnrollmentMessage { get; set; }

        public bool IsFromSMS { get; set; }
    }

    /// <summary>
    /// Phone number to enroll, sent as a separate country code and mobile number.
    /// </summary>
    public class MFASMSEnrollmentRequest : RequestBase
    {
        public string CountryCode { get; set; }

        public string MobileNumber { get; set; }
    }

    /// <summary>
    /// Request to get the country list with calling code
    /// </summary>
    public class MFAEnrollmentAuthenticationSelectionRequest : RequestBase
    {
    }

    /// <summary>
    /// Response to get the country list with calling code
    /// </summary>
    public class MFAEnrollmentAuthenticationSelectionResponse : ResponseBase
    {        
        /// <summary>
        /// No constructor sets this list, so it is null until the sender assigns it.
        /// </summary>
        public List<SelectListItem> CountryWithCallingCode { get; set; }
    }

    /// <summary>
    /// Resend SMSRequest
    /// </summary>
    public class ResendSMSEnrollmentOTPRequest : RequestBase
    {
        public string MobileNumber { get; set; }
    }

    /// <summary>
    /// Resend SMSResponse
    /// </summary>
    public class ResendSMSEnrollmentOTPResponse : ResponseBase
    {
        /// <summary>
        /// Public field, not a property, with no initializer, so it is null unless set.
        /// </summary>
        public MFASMSEnrollmentData MFASMSData;

        public string RecoveryCode { get; set; }

        public string ResendMessage { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Confirms SMS enrollment with the typed verification code and the mobile number it was sent
    /// to.
    /// </summary>
    public class SMSEnrollmentConfirmationRequest : RequestBase
    {
        public bool IsRecoverycodeAvailable { get; set; }

        public string VerificationCode { get; set; }

        public string MobileNo { get; set; }
    }

    public class SMSEnrollmentConfirmationResponse : ResponseBase
    {
        public string RecoveryCode { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Request class for MFAEnrollmentMessageForNewUserController
    /// </summary>
    public class MFAEnrollmentMessageForNewUserRequest : RequestBase
    {
    }

    /// <summary>
    /// Response class for MFAEnrollmentMessageForNewUserController
    /// </summary>
    public class MFAEnrollmentMessageForNewUserResponse : ResponseBase
    {
        public MFAEnrollmentMessageForNewUserResponse()
        {
            MFADetails = new MFADetails();
        }

        public MFADetails MFADetails { get; set; }
    }

    /// <summary>
    /// Request class for CompleteSMSChallengeController
    /// </summary>
    public class CompleteSMSChallengeRequest : RequestBase
    {
        public MFASMSEnrollmentInputData MFASMSEnrollmentInputData { get; set; }
    }

    /// <summary>
    /// Input shared by the SMS challenge, the sign-in code resend and the recovery sign-in
    /// requests: the verification code, the recovery code and the user name.
    /// </summary>
    public class MFASMSEnrollmentInputData
    {
        public string VerificationCode { get; set; }

        public string RecoveryCode { get; set; }

        public string UserName { get; set; }
    }

    /// <summary>
    /// Response class for CompleteSMSChallengeController
    /// </summary>
    public class CompleteSMSChallengeResponse : ResponseBase
    {
        public CompleteSMSChallengeResponse()
        {
            MFADetails = new MFADetails();
        }

        public string ChallengeMessage { get; set; }

        public MFADetails MFADetails { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Request class for complete TOTP challenge controller
    /// </summary>
    public class CompleteTOTPChallengeRequest : RequestBase
    {
        /// <summary>
        /// Reuses MFATOTPInputData, which VerifyAuthenticatorCodeRequest also carries during
        /// enrollment.
        /// </summary>
        public MFATOTPInputData MFATOTPChallangeInputData { get; set; }
    }

    /// <summary>
    /// Response class for complete TOTP challenge controller
    /// </summary>
    public class CompleteTOTPChallengeResponse : ResponseBase
    {
        /// <summary>
        /// This response has no constructor, so MFADetails is null unless the sender sets it.
        /// </summary>
        public MFADetails MFADetails { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Authenticator-app code input, used both to finish a TOTP sign-in challenge and to verify an
    /// authenticator during enrollment.
    /// </summary>
    public class MFATOTPInputData
    {
        public bool IsRecoverycodeAvailable { get; set; }

        public string VerificationCode { get; set; }
    }

    /// <summary>
    /// Request class for ResendSignInChallengeCodeController
    /// </summary>
    public class ResendSignInChallengeCodeRequest : RequestBase
    {
        public MFASMSEnrollmentInputData MFASMSEnrollmentInputData { get; set; }
    }

    /// <summary>
    /// Response class for ResendSignInChallengeCodeController
    /// </summary>
    public class ResendSignInChallengeCodeResponse : ResponseBase
    {
        public ResendSignInChallengeCodeResponse()
        {
            MFADetails = new MFADetails();
        }

        public string ResendMessage { get; set; }

        public MFADetails MFADetails { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Request class for VerifySignInWithRecovery
    /// </summary>
    public class VerifySignInWithRecoveryRequest : RequestBase
    {
        public MFASMSEnrollmentInputData MFASMSEnrollmentInputData { get; set; }
    }

    /// <summary>
    /// Response class for VerifySignInWithRecoveryRequest
    /// </summary>
    public class VerifySignInWithRecoveryResponse : ResponseBase
    {
        public VerifySignInWithRecoveryResponse()
        {
            MFADetails = new MFADetails();
        }
        public string RecoveryCode { get; set; }

        public MFADetails MFADetails { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Request class for ResendRecoveryCodeToMail
    /// </summary>
    public class ResendRecoveryCodeToMailRequest : RequestBase
    {
        public int UniqueIdentityMappingID { get; set; }
    }

    /// <summary>
    /// Response class for ResendRecoveryCodeToMail
    /// </summary>
    public class ResendRecoveryCodeToMailResponse : ResponseBase
    {
        public ResendRecoveryCodeToMailResponse()
        {
            MFADetails = new MFADetails();
        }

        public string ResendMessage { get; set; }

        public string RecoveryCode { get; set; }

        public MFADetails MFADetails { get; set; }
    }

    /// <summary>
    /// Request class for VerifyAuthenticatorCode
    /// </summary>
    public class VerifyAuthenticatorCodeRequest : RequestBase
    {
        public int UniqueIdentityMappingID { get; set; }

        public MFATOTPInputData MFATOTPEnrollmentInputData { get; set; }
    }

    /// <summary>
    /// Response class for VerifyAuthenticatorCode
    /// </summary>
    public class VerifyAuthenticatorCodeResponse : ResponseBase
    {
        public VerifyAuthenticatorCodeResponse()
        {
            TOTPEnrollmentDetail = new TOTPEnrollmentDetail();
        }

        public TOTPEnrollmentDetail TOTPEnrollmentDetail { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// TOTP enrollment detail
    /// </summary>
    public class TOTPEnrollmentDetail
    {
        /// <summary>
        /// Same AuthenticationStatus enum that MFADetails uses, here reported for authenticator
        /// enrollment.
        /// </summary>
        public AuthenticationStatus AuthenticationStatus { get; set; }

        public string EnrollmentMessage { get; set; }

        public string VerificationCode { get; set; }

        public string RecoveryCode { get; set; }
    }

    /// <summary>
    /// Request class for AuthenticationAppSetup controller
    /// </summary>
    public class AuthenticationAppSetupRequest : RequestBase
    {        
    }

    /// <summary>
    /// Rsponse class for AuthenticationAppSetup controller
    /// </summary>
    public class AuthenticationAppSetupResponse : ResponseBase
    {
        public AuthenticationAppSetupResponse()
        {
            AuthenticationAppSetupData = new AuthenticationAppSetupData();
        }

        public AuthenticationAppSetupData AuthenticationAppSetupData { get; set; }

        public bool IsLoggedOut { get; set; }
    }

    /// <summary>
    /// Authentication app config data for key and qr code
    /// </summary>
    public class AuthenticationAppSetupData
    {
        /// <summary>
        /// OobCode and QRcodeUri are what the user needs to register an authenticator app, and
        /// RecoveryCode is returned with them.
        /// </summary>
        public string OobCode { get; set; }

        public string QRcodeUri { get; set; }

        public string RecoveryCode { get; set; }
    }

    /// <summary>
    /// Request class for resetting the MFA enrollment
    /// </summary>
    public class ResetMFAEnrollmentRequest : RequestBase
    {
        public int UniqueIdentityMappingID { get; set; }

        public string Password { get; set; }
    }

    /// <summary>
    /// Response class for resetting the MFA enrollment
    /// </summary>
    public class ResetMFAEnrollmentResponse : ResponseBase
    {
        /// <summary>
        /// Reports IsLockedOut, whereas many other MFA responses here report IsLoggedOut.
        /// </summary>
        public bool IsLockedOut { get; set; }
    }
}
