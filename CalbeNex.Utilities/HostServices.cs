/*
 * Holds string request codes as compile-time constants, one per named operation, grouped by
 * feature area: login and account, requisitions, SOW, engagements, service invoices, projects,
 * timesheets, expenses, invoices, rebates, payments, MFA, onboarding, documents and messaging.
 * Every member is a const string, so callers read them as HostServices.NAME and no instance or
 * setup order is involved. C# copies const values into each calling assembly when it compiles, so
 * a changed value only reaches callers once they are rebuilt. Most values are PascalCase words
 * ending in "Request", but the all-lowercase login code and a few others differ, and some pairs of
 * constants share one value.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Utilities
{
    /// <summary>
    /// The class declares only const members, and C# rejects const access through an instance
    /// reference, so code must always write HostServices.X; creating or deriving from the class
    /// gives no other way to reach these values.
    /// </summary>
    public class HostServices
    {

        /// <summary>
        /// Login Services
        /// </summary>
        /// <value>The request identifier.</value>
        public const string GET_ATTACHMENTS_REQUEST = "GetAttachmentsRequest";
        /// <summary>
        /// The summary and value tags above belong to GET_ATTACHMENTS_REQUEST alone; this constant
        /// and the ones after it have no XML documentation, so editors show no description for
        /// them.
        /// </summary>
        public const string GET_NOTIFICATIONS_REQUEST = "GetNotificationsRequest";
        /// <summary>
        /// Follows the usual pattern: the identifier's words, joined in PascalCase with "Request"
        /// added, give the value, here GET_ZCWURL_REQUEST becoming "GetZcwUrlRequest". The letters
        /// inside the string are what callers compare, so keep their case exactly as written.
        /// </summary>
        public const string GET_ZCWURL_REQUEST = "GetZcwUrlRequest";
        /// <summary>
        /// The identifier and the value spell the word the same way, "Divison", so a search on
        /// either finds the other; changing the letters of the string alone changes the code
        /// callers match against.
        /// </summary>
        public const string GET_DIVISON_REQUISITION_BUBBLE_COUNTS_REQUEST = "GetDivisonRequisitionBubbleCountsRequest";
        // Calls the API to get the current UTC date time
        public const string CURRENT_UTC_DATE_TIME_REQUEST = "CurrentUTCDateTimeRequest";
        /// <summary>
        /// The identifier says DIGIT in the singular, while its value is
        /// "AllowedDigitInPhoneByCountryCodeRequest"; searching by either form finds only that
        /// form.
        /// </summary>
        public const string ALLOWED_DIGIT_IN_PHONE_BY_COUNTRY_CODE_REQUEST = "AllowedDigitInPhoneByCountryCodeRequest";
        /// <summary>
        /// The value capitalizes the words separately, "GetContactUsRequest", though the identifier
        /// runs them together as CONTACTUS.
        /// </summary>
        public const string GET_CONTACTUS_REQUEST = "GetContactUsRequest";
        /// <summary>
        /// Distinct from SET_CHANGEPASSWORD_REQUEST ("ChangePasswordRequest") and
        /// TEMP_PASSWORD_CHANGE_REQUEST ("TempPasswordChangeRequest"); each of the three password
        /// codes is a separate string, so one can't stand in for another in a comparison.
        /// </summary>
        public const string UPDATE_USER_PASSWORD_REQUEST = "UpdateUserPasswordRequest";
        /// <summary>
        /// Differs from GET_SECURITYQUESTION_REQUEST only by the "Get" prefix and the plural:
        /// "GetSecurityQuestionsRequest" against "SecurityQuestionRequest", so code matching on a
        /// shared substring such as "SecurityQuestion" catches both.
        /// </summary>
        public const string GET_SECURITY_QUESTIONS_REQUEST = "GetSecurityQuestionsRequest";
        public const string UPDATE_SECURITY_REQUEST = "UpdateSecurityRequest";
        /// <summary>
        /// The identifier joins OUTOFOFFICE into one word, while the value spells
        /// "GetOutOfOfficeSettingsRequest" in separate PascalCase words.
        /// </summary>
        public const string GET_OUTOFOFFICE_SETTINGS_REQUEST = "GetOutOfOfficeSettingsRequest";
        /// <summary>
        /// Compare GET_ONLY_PROXY_MANAGERS_REQUEST, whose value "GetOnlyProxyManagersRequest" adds
        /// one word; the two are separate codes, and "ProxyManagersRequest" ends both, so only
        /// exact comparison tells them apart.
        /// </summary>
        public const string GET_PROXY_MANAGERS_REQUEST = "GetProxyManagersRequest";
        public const string INSERT_OR_UPDATE_PROXY_MANAGER_REQUEST = "InsertOrUpdateProxyManagerRequest";
        /// <summary>
        /// Value "GetProxyManagerRightsRequest" uses the singular ProxyManager, unlike the plural
        /// in the two neighbouring proxy codes.
        /// </summary>
        public const string GET_PROXYMANAGER_RIGHTS_REQUEST = "GetProxyManagerRightsRequest";
        /// <summary>
        /// The three GET_USER_DOSSIER_DETAIL codes all begin "GetUserDossierDetail"; this one is
        /// the plain value, and the time zone and language variants append "ForPreferrable...".
        /// </summary>
        public const string GET_USER_DOSSIER_DETAIL_REQUEST = "GetUserDossierDetailRequest";
        /// <summary>
        /// Together with GET_USER_PREFERRABLE_LANGUAGE_REQUEST a few lines below, the value follows
        /// the pattern "GetUserDossierDetailForPreferrable" plus TimeZone or Language plus
        /// "Request".
        /// </summary>
        public const string GET_USER_DOSSIER_DETAIL_PREFERRABLE_TIMEZONE_REQUEST = "GetUserDossierDetailForPreferrableTimeZoneRequest";
        /// <summary>
        /// The identifier must be typed exactly as GET_COUTNTRIES_REQUEST, while its value reads
        /// "GetCountriesRequest"; a text search for the value will not find places that use the
        /// identifier.
        /// </summary>
        public const string GET_COUTNTRIES_REQUEST = "GetCountriesRequest";
        public const string GET_GLOBAL_SUPPLIER_REVIEW_SCORE_REQUEST = "GetGlobalSupplierReviewScoreRequest";
        public const string GET_STATES_REQUEST = "GetStatesRequest";
        /// <summary>
        /// The identifier leaves out the DOSSIER_DETAIL words that its value
        /// "GetUserDossierDetailForPreferrableLanguageRequest" contains, so searching the value's
        /// text is the way to find its sibling on the time zone line.
        /// </summary>
        public const string GET_USER_PREFERRABLE_LANGUAGE_REQUEST = "GetUserDossierDetailForPreferrableLanguageRequest";
        /// <summary>
        /// The plural "Details" here separates this value from the singular
        /// "GetUserDossierDetailRequest"; both words must stay as they are for callers to match.
        /// </summary>
        public const string UPDATE_USER_DOSSIER_DETAILS_REQUEST = "UpdateUserDossierDetailsRequest";
        public const string UPDATE_GLOBAL_SUPPLIER_COMPANY_PROFILE_SETTINGS_REQUEST = "UpdateGlobalSupplierCompanyProfileSettingsRequest";
        /// <summary>
        /// Separate code from UPDATE_USER_DOSSIER_DETAILS_REQUEST; the values share the prefix
        /// "UpdateUserDossier" and differ only in the next word.
        /// </summary>
        public const string UPDATE_USER_DOSSIER_PICTURE_REQUEST = "UpdateUserDossierPictureRequest";

        /// EDUCATION HISTORY ACTION
        public const string EDUCATION_HISTORY_ACTIONSREQUEST = "EducationHistoryActionsRequest";

        /// Reset Password Code Begin 
        public const string NATIONALID_LENGTH_BY_COUNTRY_CODE_REQUEST = "NationalIDLengthByCountryCodeRequest";

        /// <summary>
        /// Gets the ChangePassword webservice.
        /// </summary>
        public const string SET_CHANGEPASSWORD_REQUEST = "ChangePasswordRequest";

        /// <summary>
        /// Gets the VerifySecurityAnswer webservice.
        /// </summary>
        public const string GET_VERIFYSECURITYANSWER_REQUEST = "VerifySecurityAnswerRequest";

        /// <summary>
        /// Gets the SecurityQuestion webservice.
        /// </summary>
        public const string GET_SECURITYQUESTION_REQUEST = "SecurityQuestionRequest";

        /// <summary>
        /// Gets the ResetPassword webservice.
        /// </summary>
        public const string GET_RESETPASSWORD_REQUEST = "ResetPasswordRequest";

        /// Reset Password Code End
        /// <summary>
        /// Gets the login request code.
        /// </summary>
        /// <value>The Login code</value>
        public const string GET_LOGIN_REQUEST = "loginrequest";

        /// <summary>
        /// Gets the Divisions request code.
        /// </summary>
        /// <value>The Divisions code</value>
        public const string GET_DIVISIONS_REQUEST = "GetDivisionsRequest";

        /// <summary>
        /// Both this value and GET_DIVISIONS_REQUEST's end in "DivisionsRequest", so matching by
        /// suffix would treat "GetResourceDivisionsRequest" and "GetDivisionsRequest" alike;
        /// ordinal equality tells them apart.
        /// </summary>
        public const string GET_RESOURCEDIVISIONS_REQUEST = "GetResourceDivisionsRequest";

        /// <summary>
        /// Declared between two doc-commented constants but carries no documentation of its own;
        /// the summary above belongs to GET_DIVISIONS_REQUEST.
        /// </summary>
        public const string LOGOUT_REQUEST = "LogoutRequest";

        /// <summary>
        /// Push notification
        /// </summary>
        public const string PUSH_SUBSCRIBED_DEVICES = "AddorEditPushNotificationSubscribedUserRequest";

        /// <summary>
        /// Resource InstallOrReInstallApplicationRequest
        /// </summary>
        public const string Install_ReInstall_Application = "InstallOrReInstallApplicationRequest";
        /// <summary>
        /// The identifier carries GDPR and ACCEPTED, but the value is just "EulaAcceptRequest"; the
        /// text after GDPREULA_ in the identifier does not match the value word for word.
        /// </summary>
        public const string GDPREULA_ACCEPTED_REQUEST = "EulaAcceptRequest";
        /// <summary>
        /// Paired with GDPREULA_ACCEPTED_REQUEST; both values start with "Eula", so the shared
        /// prefix in the identifiers ("GDPREULA_") does not appear in either string.
        /// </summary>
        public const string GDPREULA_TEXT_REQUEST = "EulaTextRequest";
        public const string SWITCH_ROLE_REQUEST = "SwitchRoleRequest";
        public const string TEMP_PASSWORD_CHANGE_REQUEST = "TempPasswordChangeRequest";
        /// <summary>
        /// Identifiers in this group spell ACKNOWLDGEMENT, while each value spells
        /// "Acknowledgement"; searching with the identifier's letters won't find the strings.
        /// </summary>
        public const string RESOURCE_ACKNOWLDGEMENT_REQUEST = "ResourceAcknowledgementRequest";
        public const string SAVE_RESOURCE_ACKNOWLDGEMENT_ACCEPTANCE_REQUEST = "SaveResourceAcknowledgementAcceptanceRequest";
        /// <summary>
        /// The value puts the verb first, "DownloadResourceAcknowledgementRequest", unlike the
        /// identifier's order, so the identifier's word order can't be used to rebuild the value.
        /// </summary>
        public const string RESOURCE_ACKNOWLDGEMENT_DOWNLOAD_REQUEST = "DownloadResourceAcknowledgementRequest";
        /// <summary>
        /// Stands alone among the login-area codes, with no summary of its own despite the
        /// documented SSO constants that follow.
        /// </summary>
        public const string PRIVACY_POLICY_REQUEST = "PrivacyPolicyRequest";
        /// <summary>
        /// Gets the SSO User Configuration webservice.
        /// </summary>
        public const string GET_SSOUSERCONFIGURATION_REQUEST = "SSOUserConfigurationRequest";

        /// <summary>
        /// Gets the SSO Client Configuration webservice.
        /// </summary>
        public const string GET_SSOCLIENTCONFIGURATION_REQUEST = "SSOClientConfigurationRequest";

        /// <summary>
        /// Gets the SSO Login webservice.
        /// </summary>
        public const string GET_SSOLOGIN_REQUEST = "SSOLoginRequest";

        /// <summary>
        /// Notes History Info webservice.
        /// </summary>
        public const string GET_NOTES_HISTORY_REQUEST = "GetNotesHistoryRequest";

        /// <summary>
        /// Add Notes Data
        /// </summary>
        public const string GET_ADD_NOTES_DATA_REQUEST = "GetAddNotesDataRequest";

        /// <summary>
        /// Email Share With Data
        /// </summary>
        public const string GET_EMAIL_SHARE_WITH_REQUEST = "GetEmailShareWithRequest";

        /// <summary>
        /// Save Notes Data
        /// </summary>
        public const string SAVE_NOTES_DATA_REQUEST = "SaveNotesDataRequest";

        /// <summary>
        /// Get Requisition Type
        /// </summary>
        public const string GET_REQUISITION_TYPES_REQUEST = "GetRequisitionTypesRequest";

        /// <summary>
        /// Filter Requisition List
        /// </summary>
        public const string FILTER_REQUISITIONS_REQUEST = "FilterRequisitionsRequest";

        /// <summary>
        /// GetRequisitionHeader
        /// </summary>
        public const string GET_REQUISITION_HEADER_REQUEST = "GetRequisitionHeaderRequest";

        /// <summary>
        /// GetApprovalHistory
        /// </summary>
        public const string GET_APPROVAL_HISTORY_REQUEST = "GetApprovalHistoryRequest";

        /// <summary>
        /// GetRequisitionRequirement
        /// </summary>
        public const string GET_REQUISITION_REQUIREMENT_REQUEST = "GetRequisitionRequirementRequest";

        /// <summary>
        /// FilterRequisitionSubmittals
        /// </summary>
        public const string GET_FILTERREQUISITIONSUBMITTALS_REQUEST = "FilterRequisitionSubmittalsRequest";
        /// <summary>
        /// GetRequisitionCompetencies
        /// </summary>
        public const string GET_REQUISITION_COMPETENCIES_REQUEST = "GetRequisitionCompetenciesRequest";

        /// <summary>
        /// GetRequisitionWorkSchedule
        /// </summary>
        public const string GET_REQUISITION_WORKSCHEDULE_REQUEST = "GetRequisitionWorkScheduleRequest";

        /// <summary>
        /// GetRequisitionWorkLocation
        /// </summary>
        public const string GET_REQUISITION_WORKLOCATION_REQUEST = "GetWorkLocationRequest";

        /// <summary>
        /// GetRequisitionPrice
        /// </summary>
        public const string GET_REQUISITION_PRICE_REQUEST = "GetRequisitionPriceRequest";

        /// <summary>
        /// GetRequisitionAssignedManagers
        /// </summary>
        public const string GET_REQUISITION_ASSIGNEDMANAGERS_REQUEST = "GetRequisitionAssignedManagersRequest";

        /// <summary>
        /// GetRequisitionCustomFields
        /// </summary>
        public const string GET_REQUISITION_CUSTOMFIELDS_REQUEST = "GetRequisitionCustomFieldsForSupplierRequest";

        /// <summary>
        /// GetRequisitionAttachments
        /// </summary>
        public const string GET_REQUISITION_ATTACHMENTS_REQUEST = "GetRequisitionAttachmentsRequest";

        /// <summary>
        /// CandidateCertificationsForCandidateScore
        /// </summary>
        public const string GET_CANDIDATE_VIEW_SCORE_CERTIFICATION_REQUEST = "CandidateCertificationsForCandidateScoreRequest";

        /// <summary>
        /// CandidateCompetenciesForCandidateScore
        /// </summary>
        public const string GET_CANDIDATE_VIEW_SCORE_COMPETENCIES_REQUEST = "GetCandidateCompetenciesForCandidateScoreRequest";

        /// <summary>
        /// GetSubmittalResume
        /// </summary>
        public const string GET_SUBMITTAL_RESUME_REQUEST = "GetSubmittalResumeRequest";

        // Mobile candidate compare
        public const string GET_CANDIDATEDCOMPARE_REQUEST = "GetCandidatesCompareRequest";

        /// <summary>
        /// GetRequisitionSubmittalColumnsToSort
        /// </summary>
        public const string GET_REQUISITION_SUBMITTAL_COLUMNSTOSORT_REQUEST = "GetRequisitionSubmittalColumnsToSortRequest";

        /// <summary>
        /// GetRequisitionColumnsToSort
        /// </summary>
        public const string GET_REQUISITION_COLUMNS_TO_SORTREQUEST = "GetRequisitionColumnsToSortRequest";

        /// <summary>
        /// GetOnlyProxyManagers
        /// </summary>
        public const string GET_ONLY_PROXY_MANAGERS_REQUEST = "GetOnlyProxyManagersRequest";

        /// <summary>
        /// GetRequisitionStatusesToFilter
        /// </summary>
        public const string GET_REQUISITION_STATUSES_TO_FILTER_REQUEST = "GetRequisitionStatusesToFilterRequest";

        /// <summary>
        /// ApproveOrDeclineRequisition
        /// </summary>
        public const string APPROVE_OR_DECLINE_REQUISITION_REQUEST = "ApproveOrDeclineRequisitionRequest";

        /// <summary>
        /// GetRequisitionDeclineReasons
        /// </summary>
        public const string GET_REQUISITION_DECLINEREASONS_REQUEST = "GetRequisitionDeclineReasonsRequest";

        //SEPARATE SOW FEATURE
        public const string GET_SOW_ENGAGEMENT_COLUMNS_TO_SORT_REQUEST = "GetSOWEngagementColumnsToSortRequest";
        /// <summary>
        /// Declared under the SEPARATE SOW FEATURE label, yet its value
        /// "RetrieveArchivedFileRequest" carries no SOW text, so grouping by label and grouping by
        /// value disagree.
        /// </summary>
        public const string RETRIEVE_ARCHIVED_FILE_REQUEST = "RetrieveArchivedFileRequest";
        /// <summary>
        /// The value keeps the identifier's word order exactly: "GetFilterDataForApproveSARequest".
        /// </summary>
        public const string GET_FILTER_DATA_FOR_APPROVESA_REQUEST = "GetFilterDataForApproveSARequest";

        //For RFP Phase 2 SOW Requisition Details
        public const string GET_SOW_REQUISITION_DETAIL_REQUEST = "SOWRequisitionDetailRequest";
        /// <summary>
        /// Differs from GET_SOW_REQUISITION_DETAIL_REQUEST only by the leading "Vendor":
        /// "VendorSOWRequisitionDetailRequest" against "SOWRequisitionDetailRequest".
        /// </summary>
        public const string GET_VENDOR_SOW_REQUISITION_DETAIL_REQUEST = "VendorSOWRequisitionDetailRequest";
        /// <summary>
        /// Reference it by the identifier as spelled, SOW_DOCUEMNT_INFO_REQUEST; its value is
        /// "SOWDocumentInfoRequest".
        /// </summary>
        public const string SOW_DOCUEMNT_INFO_REQUEST = "SOWDocumentInfoRequest";
        /// <summary>
        /// Separate from FILTER_SOWREQUISITIONS_FOR_APPROVAL_REQUEST further down; both start
        /// "FilterSOWRequisitions", and only the text after that tells list and approval apart.
        /// </summary>
        public const string FILTER_SOW_REQUISITION_LIST_REQUEST = "FilterSOWRequisitionsListRequest";
        public const string SOW_REQUISITION_STATUSES_REQUEST = "SOWRequisitionStatusesRequest";
        //SOW RFP Phase 2 SOW Negitation
        public const string SOW_UPDATE_ATTACHMENT_REQUEST = "UpdateAttachmentRequest";
        /// <summary>
        /// Value "SOWRequisitionStepsRequest" has no "Get" prefix, like several SOW codes here, so
        /// code building names from a verb plus a noun would not produce it.
        /// </summary>
        public const string SOW_REQUISITION_STEPS_REQUEST = "SOWRequisitionStepsRequest";

        //SEPARATE SOW NEW
        public const string GET_SOW_REQ_HISTORY_INFO = "SOWRequisitionHistoryInfoRequest";



        /// <summary>
        /// The value drops the identifier's GET: "DownloadAttachmentRequest". It is separate from
        /// GET_DOCUMENT_DOWNLOAD_REQUEST, "DocumentDownloadRequest".
        /// </summary>
        public const string GET_DOWNLOAD_ATTACHMENT_REQUEST = "DownloadAttachmentRequest";
        /// <summary>
        /// Separate from DELETE_DOCUMENT_ATTACHMENTS_REQUEST, whose value is
        /// "DeleteDocumentAttachmentRequest"; the singular Attachment appears in both strings.
        /// </summary>
        public const string DELETE_ATTACHMENT_REQUEST = "DeleteAttachmentRequest";

        /// <summary>
        /// Compare GET_CANDIDATE_ATTACHMENT_REQUEST ("GetCandidateAttachmentRequest"); the two
        /// candidate attachment codes differ by the leading verb.
        /// </summary>
        public const string VIEW_CANDIDATE_ATTACHMENT_REQUEST = "ViewCandidateAttachmentRequest";
        public const string GET_INTERVIEW_DETAILS_REQUEST = "GetInterviewDetailsRequest";
        /// <summary>
        /// Update and send for interview details are two different codes:
        /// "UpdateInterviewDetailsRequest" and "SendInterviewDetailsRequest".
        /// </summary>
        public const string UPDATE_INTERVIEWDETAILS_REQUEST = "UpdateInterviewDetailsRequest";
        public const string SEND_INTERVIEWDETAILS_REQUEST = "SendInterviewDetailsRequest";
        /// <summary>
        /// The value spells out "ExtendHireOrOfferCandidateRequest", with "Or" that the identifier
        /// leaves out.
        /// </summary>
        public const string EXTEND_HIRE_OFFER_CANDIDATE_REQUEST = "ExtendHireOrOfferCandidateRequest";
        /// <summary>
        /// The value adds a leading "Get", "GetRequisitionSubmissionDeclineReasonsRequest", which
        /// the identifier does not show.
        /// </summary>
        public const string REQUISITION_SUBMISSION_DECLINE_REASONS_REQUEST = "GetRequisitionSubmissionDeclineReasonsRequest";
        public const string DECLINE_CANDIDATE_REQUEST = "DeclineCandidateRequest";
        public const string RESCIND_OFFER_TO_CANDIDATE_REQUEST = "RescindOfferToCandidateRequest";
        public const string FILTER_INTERVIEW_FOR_SEARCH_REQUEST = "FilterInterviewForSearchRequest";
        public const string MULTI_SELECT_DROPDOWNS_REQUEST = "MultiSelectDropDownsRequest";
        /// <summary>
        /// Among the ColumnsToSort codes, this one has no "Get" prefix:
        /// "InterviewColumnsToSortRequest".
        /// </summary>
        public const string INTERVIEW_COLUMNS_TO_SORT_REQUEST = "InterviewColumnsToSortRequest";
        public const string GET_SUBMISSION_HISTORY_REQUEST = "GetSubmissionHistoryRequest";

        public const string GET_FILTER_OPENREQUISITIONS_REQUEST = "FilterOpenRequisitionsRequest";
        public const string FILTER_CANDIDATE_REQUEST = "FilterAllCandidatesRequest";
        public const string GET_FILTER_OPENREQUISITIONS_COLUMNSTOSORT_REQUEST = "GetOpenRequisitionColumnsToSortRequest";
        /// <summary>
        /// Has the same value, "GetVendorContactsByContactIDRequest", as
        /// GET_VENDORCONTACTS_BY_CONTACTID_REQUEST in the Expense group; where a string is
        /// compared, the two cannot be told apart, and editing one value leaves the other
        /// unchanged.
        /// </summary>
        public const string GET_VENDORCONTACTSBYCONTACTID_REQUEST = "GetVendorContactsByContactIDRequest";
        /// <summary>
        /// The identifier speaks of OPENREQUISITIONS, while the value is
        /// "GetRequisitionSubmissionStatusesToFilterRequest" with no "Open".
        /// </summary>
        public const string GET_FILTER_OPENREQUISITIONS_SUBMISSIONSTATUSES_TOFILTER_REQUEST = "GetRequisitionSubmissionStatusesToFilterRequest";
        public const string GET_FILTER_MATCHING_CANDIDATE_REQUEST = "FilterMatchingCandidatesRequest";
        public const string GET_CANDIDATE_DETAILS_REQUEST = "GetCandidateDetailsRequest";
        public const string GET_REQUISITION_PRICE_FOR_SUPPLIER_REQUEST = "GetRequisitionPriceForSupplierRequest";
        /// <summary>
        /// The value begins "GetRequisitionSummaryForSupplier", not with the identifier's
        /// OPENREQUISITIONS wording.
        /// </summary>
        public const string GET_OPENREQUISITIONS_SUMMARYFORSUPPLIER_REQUEST = "GetRequisitionSummaryForSupplierRequest";
        /// <summary>
        /// Use the identifier spelled CANDIDIDATE; the value is "CandidateCompetenciesRequest",
        /// with no "Get" prefix.
        /// </summary>
        public const string GET_CANDIDIDATE_COMPETENCIES_REQUEST = "CandidateCompetenciesRequest";
        public const string GET_CANDIDIDATE_CERTIFICATIONS_REQUEST = "CandidateCertificationsRequest";
        public const string GET_OPENREQUISITIONS_ALLCANDIDATE_COLUMNSTTOSORT_REQUEST = "GetAllCandidatesColumnsToSortRequest";
        public const string GET_OPENREQUISITIONS_MATCHINGCANDIDATE_COLUMNSTTOSORT_REQUEST = "GetMatchingCandidatesColumnsToSortRequest";
        public const string GET_OPENREQUISITIONS_CANDIDATE_STATUES_REQUEST = "GetCandidateStatusesToFilterRequest";
        /// <summary>
        /// Identifier spelled REQUIRMENTS; value "GetRequisitionRequirementsForSupplierRequest".
        /// This is a separate code from GET_REQUISITION_REQUIREMENT_REQUEST.
        /// </summary>
        public const string GET_OPENREQUISITIONS_REQUISITION_REQUIRMENTS_REQUEST = "GetRequisitionRequirementsForSupplierRequest";
        /// <summary>
        /// Neither this identifier nor the one below ends in _REQUEST, although both values end in
        /// "Request".
        /// </summary>
        public const string GET_OPENREQUISITIONS_REQUISITION_COMPETENCIES = "GetRequisitionCompetenciesForSupplierRequest";
        public const string GET_OPENREQUISITIONS_REQUISITION_CERTIFICATION = "GetRequisitionCertificationsForSupplierRequest";
        public const string GET_CANDIDATE_DETAILS_TO_SUBMITCANDIDATE_REQUEST = "GetCandidateDetailsToSubmitCandidateRequest";
        /// <summary>
        /// The supplier and customer rate calculations are two codes that differ only in the word
        /// after "Calculate": "CalculateSupplierRate..." and "CalculateCustomerRate...".
        /// </summary>
        public const string CALCULATE_SUPPLIER_RATE_FOR_CANDIDATESUBMISSION_REQUEST = "CalculateSupplierRateForCandidateSubmissionRequest";
        public const string CALCULATE_CUSTOMER_RATE_FOR_CANDIDATESUBMISSION_REQUEST = "CalculateCustomerRateForCandidateSubmissionRequest";
        public const string SUBMIT_CANDIDATE_TO_REQUISITION_REQUEST = "SubmitCandidateToRequisitionRequest";
        /// <summary>
        /// Extends SUBMIT_CANDIDATE_TO_REQUISITION_REQUEST's value with "WithMaxMarkup"; code that
        /// tests whether a value starts with "SubmitCandidateToRequisition" matches both.
        /// </summary>
        public const string SUBMIT_CANDIDATE_TO_REQUISITION_WITH_MAXMARKUP_REQUEST = "SubmitCandidateToRequisitionWithMaxMarkupRequest";
        public const string GET_REQUISITION_SUBMISSIONS_FOR_SUPPLIER_REQUEST = "GetRequisitionSubmissionsForSupplierRequest";
        public const string GET_CANDIDATE_ATTACHMENT_REQUEST = "GetCandidateAttachmentRequest";
        /// <summary>
        /// The value keeps the identifier's word order: "WithdrawCandidateFromRequisitionRequest".
        /// </summary>
        public const string WITHDRAW_CANDIDATE_FROM_REQUISITION_REQUEST = "WithdrawCandidateFromRequisitionRequest";

        //SOW
        public const string Get_SOWRequisition_Track_Code_Request = "GetSOWRequisitionTrackCodeRequest";
        /// <summary>
        /// Identifiers in this block mix case, such as Get_SOWRequisition_ServiceProvider_Request;
        /// C# names are case-sensitive, so each must be written exactly as declared.
        /// </summary>
        public const string Get_SOWRequisition_ServiceProvider_Request = "GetSOWRequisitionServiceProviderRequest";
        public const string Get_SOWRequisition_Details_Request = "GetSOWRequisitionDetailsRequest";
        public const string Get_SOWEngagement_Description_Request = "GetSOWEngagementDescriptionRequest";

        /// <summary>
        /// The SOW approval codes here begin "FilterSOWRequisitionsForApproval",
        /// "ApproveOrDeclineSOWRequisition" and "GetSOWRequisitionDeclineReasons".
        /// </summary>
        public const string FILTER_SOWREQUISITIONS_FOR_APPROVAL_REQUEST = "FilterSOWRequisitionsForApprovalRequest";
        public const string APPROVEORDECLINE_SOWREQUISITION_REQUEST = "ApproveOrDeclineSOWRequisitionRequest";
        public const string GET_SOWREQUISITION_DECLINEREASONS_REQUEST = "GetSOWRequisitionDeclineReasonsRequest";
        /// <summary>
        /// Mixed-case identifier; its value is "GetSOWRequisitionUDFRequest".
        /// </summary>
        public const string Get_SOWRequisition_UDF_Request = "GetSOWRequisitionUDFRequest";
        /// <summary>
        /// Separate from SOWRequisition_ColumnsToSort_REQUEST; the values differ only by the
        /// leading "Get": "GetSOWRequisitionColumnsToSortRequest" against
        /// "SOWRequisitionColumnsToSortRequest".
        /// </summary>
        public const string GET_SOWREQUISITION_COLUMNSTOSORT_REQUEST = "GetSOWRequisitionColumnsToSortRequest";

        /// <summary>
        /// Value "BusinessUnitRequest" has no verb and no SOW prefix, though it sits in the SOW
        /// group.
        /// </summary>
        public const string BUSINESSUNIT_REQUEST = "BusinessUnitRequest";
        public const string GET_SOWWORKLOCATION_REQUEST = "GetSOWWorkLocationRequest";
        public const string GET_SOWREQUISITIONMANAGERS_REQUEST = "GetSOWRequisitionManagersRequest";
        public const string GET_SERVICECLASSIFICATION_REQUEST = "GetServiceClassificationRequest";
        /// <summary>
        /// See GET_SOWREQUISITION_COLUMNSTOSORT_REQUEST; this value lacks the "Get" prefix, and
        /// both are separate codes.
        /// </summary>
        public const string SOWRequisition_ColumnsToSort_REQUEST = "SOWRequisitionColumnsToSortRequest";
        //ENGAGEMENT
        public const string GET_ENGAGEMENT_REVIEWSCOREQUESTION_REQUEST = "GetReviewScoreQuestionsRequest";
        /// <summary>
        /// The identifier says GET and SENDREVIEWQUESTION, but the value is
        /// "SaveReviewScoreQuestionsRequest"; go by the value when matching.
        /// </summary>
        public const string GET_ENGAGEMENT_SENDREVIEWQUESTION_REQUEST = "SaveReviewScoreQuestionsRequest";
        public const string GET_ENGAGEMENT_CHANGEREQUESTDETAILS_REQUEST = "GetEngagementChangeRequestDetailsRequest";
        /// <summary>
        /// The identifier omits SOW, while the value is "GetSOWEngagementDetailsRequest".
        /// </summary>
        public const string GET_ENGAGEMENTDETAILS_REQUEST = "GetSOWEngagementDetailsRequest";
        public const string GET_ENGAGEMENT_MILESTONE_POITEMS_REQUEST = "GetEngagementMilestonePOItemsRequest";
        /// <summary>
        /// Identifier and value both stop at "Activit": Service_Invoice_Activit_List_Request maps
        /// to "ServiceInvoiceActivitListRequest".
        /// </summary>
        public const string Service_Invoice_Activit_List_Request = "ServiceInvoiceActivitListRequest";
        public const string GET_ENGAGEMENT_SPENDSUMMARY_REQUEST = "GetEngagementSpendSummaryRequest";
        public const string FILTER_MANAGER_ENGAGEMENT_LIST_REQUEST = "FilterManagerEngagementListRequest";
        /// <summary>
        /// Supplier and manager engagement lists differ in shape: "FilterSupplierEngagementRequest"
        /// has no "List", while the manager value "FilterManagerEngagementListRequest" has one.
        /// </summary>
        public const string FILTER_SUPPLIER_ENGAGEMENT_LIST_REQUEST = "FilterSupplierEngagementRequest";
        public const string GET_ENGAGEMENT_CUSTOMFIELD_REQUEST = "GetEngagementCustomFieldRequest";

        public const string FILTER_SOW_ENGAGEMENT_FOR_APPROVAL_REQUEST = "FilterSOWEngagementForApprovalRequest";
        public const string APPROVE_OR_DECLINE_SOW_ENGAGEMENT_REQUEST = "ApproveOrDeclineSOWEngagementRequest";
        public const string GET_ENGAGEMENT_MILESTONEPOLINEITEMS_REQUEST = "GetEngagementMilestonePOLineItemsRequest";
        /// <summary>
        /// The value "GetSOWEngagementChangeRequestList" ends in "List" rather than "Request", so
        /// code that assumes every value ends in "Request" would not handle this one.
        /// </summary>
        public const string GET_ENGAGEMENT_CHANGEREQUEST_LIST_REQUEST = "GetSOWEngagementChangeRequestList";
        public const string GET_POLINEITEMHISTORY_REQUEST = "GetPOLineItemHistoryRequest";
        /// <summary>
        /// Separate from SAVE_LINE_ITEM_REQUEST ("SaveLineItemRequest"); create-or-edit and save
        /// are different codes.
        /// </summary>
        public const string CREATE_EDIT_LINEITEM_REQUEST = "CreateEditLineItemRequest";
        public const string GET_ENGAGEMENT_STATUSES_TO_FILTER_REQUEST = "GetEngagementStatusesToFilterRequest";
        public const string GET_ENGAGEMENT_OWNER_REQUEST = "GetSOWEngagementOwnersRequest";
        /// <summary>
        /// Separate from SAVEMODIFY_ENGAGEMENT_REQUEST; "SOWEngagementModifyRequest" and
        /// "SaveModifyEngagementRequest" share no common prefix.
        /// </summary>
        public const string SOW_ENGAGEMENT_MODIFY_REQUEST = "SOWEngagementModifyRequest";
        public const string SAVE_LINE_ITEM_REQUEST = "SaveLineItemRequest";
        /// <summary>
        /// The value spells it "GetSOWApproveEngagementHistoriesRequest", with SOW and Approve in
        /// an order the identifier does not reflect.
        /// </summary>
        public const string GET_ENGAGEMENT_APPROVAL_HISTORY_REQUEST = "GetSOWApproveEngagementHistoriesRequest";
        public const string CONFIRM_DELETE_ENGAGEMENT_POLINEITEM_REQUEST = "ConfirmDeleteEngagementPOLineItemRequest";
        /// <summary>
        /// Paired with CONFIRM_DELETE_ENGAGEMENT_POLINEITEM_REQUEST; the confirm value names a
        /// single "POLineItem" and this one the plural "POLineItems".
        /// </summary>
        public const string DELETE_ENGAGEMENT_MILESTONE_POLINEITEMS_REQUEST = "DeleteEngagementMilestonePOLineItemsRequest";
        public const string GET_ENGAGEMENT_ATTACHMENTS_REQUEST = "GetEngagementAttachmentsRequest";
        public const string GET_ENGAGEMENT_HISTORIES_REQUEST = "GetSOWEngagementHistoriesRequest";
        /// <summary>
        /// The value is singular, "GetEngagementWorkerRequest", though the identifier says WORKERS.
        /// </summary>
        public const string GET_ENGAGEMENT_WORKERS_REQUEST = "GetEngagementWorkerRequest";
        public const string GET_ENGAGEMENT_WORKERS_COLUMNSTOSORT_REQUEST = "GetEngagementWorkerColumnsToSortRequest";
        /// <summary>
        /// Copy, confirm-delete, delete and get of milestone PO line items are each a separate code
        /// under "EngagementMilestonePOLineItems".
        /// </summary>
        public const string COPY_ENGAGEMENT_MILESTONE_POLINEITEMS_REQUEST = "CopyEngagementMilestonePOLineItemsRequest";
        public const string SAVEMODIFY_ENGAGEMENT_REQUEST = "SaveModifyEngagementRequest";

        public const string CLOSE_ENGAGEMENT_REQUEST = "CloseEngagementRequest";
        /// <summary>
        /// "SubmitCloseEngagementRequest" extends CLOSE_ENGAGEMENT_REQUEST's value by a leading
        /// "Submit"; a suffix match on "CloseEngagementRequest" catches both.
        /// </summary>
        public const string SUBMIT_CLOSE_ENGAGEMENT_REQUEST = "SubmitCloseEngagementRequest";

        public const string GET_SERVICE_PROVIDER_CONTACT_DETAILS_REQUEST = "GetServiceProviderContactDetailsRequest";
        public const string GET_ENGAGEMENT_UPDATE_VENDOR_CONTACTS_REQUEST = "GetEngagementUpdateVendorContactsRequest";
        /// <summary>
        /// The value keeps ContactID capitalized as "UpdateEngagementVendorContactIDRequest".
        /// </summary>
        public const string UPDATE_ENGAGEMENT_VENDOR_CONTACTID_REQUEST = "UpdateEngagementVendorContactIDRequest";
        /// <summary>
        /// The value "GetEngagementTrackCodeRequest" is singular; the columns code for the same
        /// list is "GetEngagementTrackCodeColumnsToSortRequest".
        /// </summary>
        public const string GET_ENGAGEMENT_TRACKCODELIST_REQUEST = "GetEngagementTrackCodeRequest";

        //Mobile veto
        public const string GET_VETOREASONS_REQUEST = "GetVetoReasonsRequest";
        /// <summary>
        /// The veto codes are "GetVetoReasonsRequest" and "SubmitVetoLineItemRequest".
        /// </summary>
        public const string SUBMIT_VETOLINEITEM_REQUEST = "SubmitVetoLineItemRequest";
        public const string GET_ADJUSTMENT_HISTORY_REQUEST = "GetAdjustmentHistoryRequest";
        /// <summary>
        /// The value is plural, "AvailableClientManagersRequest", with no verb prefix.
        /// </summary>
        public const string AVAILABLE_CLIENT_MANAGER_REQUEST = "AvailableClientManagersRequest";
        public const string GET_ENGAGEMENT_TRACKCODELIST_COLUMNSTOSORT_REQUEST = "GetEngagementTrackCodeColumnsToSortRequest";
        //Service Invoice-TrackCode
        public const string GET_SERVICE_INVOICE_LINEITEMDETAILS_REQUEST = "GetServiceInvoiceLineItemDetailsRequest";
        /// <summary>
        /// Identifiers in this pair spell LINTEITEM; their values spell "LineItem".
        /// </summary>
        public const string GET_SERVICE_INVOICE_LINTEITEM_TRACKCODES_REQUEST = "GetServiceInvoiceLineItemTrackCodesRequest";
        /// <summary>
        /// The identifier starts with SET and ends with UPDATE_TRACKCODES, while the value is
        /// "UpdateServiceInvoiceLineItemTrackCodeRequest" in the singular.
        /// </summary>
        public const string SET_SERVICE_INVOICE_LINTEITEM_UPDATE_TRACKCODES_REQUEST = "UpdateServiceInvoiceLineItemTrackCodeRequest";
        public const string GET_SERVICE_INVOICE_ACTIVITY_COLUMN_TO_SORT_REQUEST = "GetServiceInvoiceActivityColumnsToSortRequest";
        //Service Invoice Approval
        public const string FILTER_SERVICE_INVOICE_FOR_APPROVALS_REQUEST = "FilterServiceInvoiceForApprovalRequest";
        public const string GET_SERVICE_INVOICE_COLUMN_TO_SORT_REQUEST = "GetServiceInvoiceColumnsToSortRequest";
        /// <summary>
        /// One code covers three outcomes, as its value
        /// "ApproveOrDeclineOrNMIServiceInvoiceRequest" lists them.
        /// </summary>
        public const string APPROVE_OR_DECLINE_OR_NMI_SERVICE_INVOICE_REQUEST = "ApproveOrDeclineOrNMIServiceInvoiceRequest";
        public const string GET_SERVICE_INVOICE_DETAILS_REQUEST = "GetServiceInvoiceDetailsRequest";
        /// <summary>
        /// The value "FilterApprovalStepsRequest" has no service-invoice wording, unlike the
        /// identifier.
        /// </summary>
        public const string GET_SERVICE_INVOICE_APPROVALS_LIST_REQUEST = "FilterApprovalStepsRequest";
        //Project Approval
        public const string GET_PROJECT_APPROVALITEM_REQUEST = "GetApprovalItemRequest";
        /// <summary>
        /// Holds the same value, "ProjectApprovalRequest", as PROJECT_APPROVAL_REQUEST below;
        /// comparisons cannot tell the two constants apart, and changing one leaves the other as it
        /// was.
        /// </summary>
        public const string SET_PROJECT_APPROVEDECLINE_REQUEST = "ProjectApprovalRequest";
        public const string GET_PROJECT_APPROVAL_COLUMN_TO_SORT_REQUEST = "GetProjectApprovalColumnsToSortRequest";
        /// <summary>
        /// Same value as GET_PROJECT_DECLINE_REASONS_REQUEST, "GetProjectDeclineReasonsRequest";
        /// either constant yields that string.
        /// </summary>
        public const string GET_PROJECT_APPROVEDECLINE_REASONS_REQUEST = "GetProjectDeclineReasonsRequest";
        //project
        public const string GET_FILTER_PROJECTS_REQUEST = "FilterProjectsRequest";
        /// <summary>
        /// The value keeps the identifier's words: "GetProjectStatusesToFilterRequest".
        /// </summary>
        public const string GET_PROJECT_STATUSES_TO_FILTER_REQUEST = "GetProjectStatusesToFilterRequest";
        public const string GET_PROJECT_COLUMNSTOSORT_REQUEST = "GetProjectColumnsToSortRequest";
        /// <summary>
        /// Shares its value with SET_PROJECT_APPROVEDECLINE_REQUEST in the Project Approval group.
        /// </summary>
        public const string PROJECT_APPROVAL_REQUEST = "ProjectApprovalRequest";

        /// <summary>
        /// Shares its value with GET_PROJECT_APPROVEDECLINE_REASONS_REQUEST.
        /// </summary>
        public const string GET_PROJECT_DECLINE_REASONS_REQUEST = "GetProjectDeclineReasonsRequest";
        //Projectdetails
        public const string GET_PROJECT_TRACK_CODES_REQUEST = "GetProjectTrackCodesRequest";
        /// <summary>
        /// The identifier says APPROVALS, while the value says "GetNMIProjectApproversRequest".
        /// </summary>
        public const string GET_NMI_PROJECT_APPROVALS_REQUEST = "GetNMIProjectApproversRequest";
        public const string NEED_MORE_INFORMATION_REQUEST = "NeedMoreInformationRequest";

        /// <summary>
        /// The value adds "Get": "GetProjectListRequest".
        /// </summary>
        public const string PROJECT_LIST_REQUEST = "GetProjectListRequest";


        //timesheet approval
        public const string GET_TIMESHEET_APPROVALITEM_REQUEST = "FilterTimesheetsForApprovalRequest";
        /// <summary>
        /// Carries a GET_ prefix, but the value is the action "ApproveOrDeclineTimesheetRequest".
        /// </summary>
        public const string GET_APPROVE_OR_DECLINE_TIMESHEET_REQUEST = "ApproveOrDeclineTimesheetRequest";
        /// <summary>
        /// Identifier spelled RESON; its value spells "GetTimesheetRejectReasonDropDownRequest".
        /// </summary>
        public const string GET_TIMESHEET_REJECT_RESON_DROPDOWN_REQUEST = "GetTimesheetRejectReasonDropDownRequest";
        /// <summary>
        /// The identifier mentions STATUES, but the value is just "GetTimesheetDropDownRequest".
        /// </summary>
        public const string GET_TIMESHEET_STATUES_DROPDOWN_REQUEST = "GetTimesheetDropDownRequest";
        public const string GET_TIMESHEET_COLUMNSTOSORT_REQUEST = "GetTimesheetColumnsToSortRequest";
        public const string FILTER_UNASSIGNED_TRACKCODES_TO_PROJECT_REQUEST = "FilterUnAssignedTrackCodesToProjectRequest";
        /// <summary>
        /// The identifier omits PROJECT, while the value is
        /// "GetProjectTrackCodeColumnsToSortRequest".
        /// </summary>
        public const string GET_TRACK_CODE_COLUMNSTOSORT_REQUEST = "GetProjectTrackCodeColumnsToSortRequest";
        public const string FILTER_TIMESHEETS_FOR_SEARCH_REQUEST = "FilterTimesheetsForSearchRequest";
        public const string ADD_OR_EDIT_PROJECTTRACKCODE_REQUEST = "AddorEditProjectTrackCodeRequest";
        public const string UNASSIGN_TRACKCODE_TO_PROJECT_REQUEST = "UnAssignTrackCodeToProjectRequest";
        /// <summary>
        /// One code, "AssignOrDeleteTrackCodeToProjectRequest", for both assigning and deleting;
        /// unassigning has its own code above.
        /// </summary>
        public const string ASSIGN_OR_DELETE_TRACKCODE_TOPROJECT_REQUEST = "AssignOrDeleteTrackCodeToProjectRequest";
        public const string GET_ADJUSTMENT_TRACKS_FOR_TIMESHEET_REQUEST = "GetAdjustmentTracksForTimesheetRequest";

        //Timesheet Entry
        public const string GET_APPROVAL_MANAGERS_REQUEST = "GetApprovalManagersRequest";

        //Timesheet Entry
        public const string GET_TIMESHEETS_ENTRY_DATE_REQUEST = "GetTimesheetEntryDatesRequest";
        /// <summary>
        /// Value "GetPayCodesRequest" has no timesheet word; GET_TIMESHEET_PAYCODES_REQUEST is a
        /// separate code, "GetTimesheetPayCodesRequest".
        /// </summary>
        public const string GET_TIMESHEETS_ENTRY_PAYCODE_REQUEST = "GetPayCodesRequest";
        /// <summary>
        /// Same value, "GetProjectTrackCodesRequest", as GET_PROJECT_TRACK_CODES_REQUEST in the
        /// Projectdetails group; either constant yields that string.
        /// </summary>
        public const string GET_TIMESHEETS_ENTRY_TRACKCODES_REQUEST = "GetProjectTrackCodesRequest";
        public const string SHOWHIDE_COPY_TIMESHEET_REQUEST = "ShowHideCopyTimesheetRequest";
        public const string SAVE_OR_SUBMIT_TIMESHEET_REQUEST = "SaveOrSubmitTimesheetRequest";
        public const string GET_ADJUSTMENT_DETAILS_REQUEST = "GetAdjustmentDetailsRequest";
        /// <summary>
        /// Differs from GET_ADJUSTMENT_DETAILS_REQUEST only by the word "Timesheet" after "Get".
        /// </summary>
        public const string GET_TIMESHEET_ADJUSTMENT_DETAILS_REQUEST = "GetTimesheetAdjustmentDetailsRequest";
        /// <summary>
        /// The value is "UploadAttachmentRequest", unlike SOW_UPDATE_ATTACHMENT_REQUEST's
        /// "UpdateAttachmentRequest"; the two strings differ in three letters.
        /// </summary>
        public const string UPLOAD_ATTACHMENT_REQUEST = "UploadAttachmentRequest";
        /// <summary>
        /// The value writes "TimeSheet" with a capital S:
        /// "RejectWaitingForApprovalTimeSheetForEditRequest". Ordinal comparison is case-sensitive.
        /// </summary>
        public const string REJECT_WAITINGFORAPPROVAL_TIMESHEETFOREDIT_REQUEST = "RejectWaitingForApprovalTimeSheetForEditRequest";
        public const string RESOURCE_LIST_REQUEST = "GetResourceListRequest";
        /// <summary>
        /// The value likewise uses "TimeSheet": "GetTimeSheetEndDatesRequest".
        /// </summary>
        public const string TIMESHEET_ENDDATES_REQUEST = "GetTimeSheetEndDatesRequest";
        public const string GET_PROJECT_HEADER_INFO_REQUEST = "GetProjectHeaderInfoRequest";
        public const string GET_TIMESHEET_DETAILS_REQUEST = "GetTimesheetDetailsRequest";
        public const string GET_TIMESHEET_PAYCODES_REQUEST = "GetTimesheetPayCodesRequest";
        public const string GET_SICKTIME_ACCRUAL_BALANCE_REQUEST = "GetSickTimeAccrualBalanceRequest";
        /// <summary>
        /// Extends GET_TIMESHEET_DETAILS_REQUEST's value with "ForCopyTimesheet".
        /// </summary>
        public const string GET_TIMESHEET_DETAILS_FOR_COPY_TIMESHEET_REQUEST = "GetTimesheetDetailsForCopyTimesheetRequest";
        public const string PROJECT_BY_PROJECTID_TIMESHEET_ENDDATE_REQUEST = "ProjectByProjectIDTimesheetEndDateRequest";

        //Expense
        public const string GET_VENDORCONTACTS_BY_CONTACTID_REQUEST = "GetVendorContactsByContactIDRequest";
        /// <summary>
        /// The value keeps the identifier's words: "GetAgreementLevelPermissionsRequest".
        /// </summary>
        public const string GET_AGREEMENT_LEVEL_PERMISSIONS_REQUEST = "GetAgreementLevelPermissionsRequest";
        /// <summary>
        /// The identifier says VIEW_ITEM, while the value is "FilterExpensesForSearchRequest".
        /// </summary>
        public const string GET_EXPENSES_VIEW_ITEM_REQUEST = "FilterExpensesForSearchRequest";
        public const string GET_EXPENSES_VIEW_STATUS_LIST_REQUEST = "GetExpenseStatusesToFilterRequest";
        public const string GET_EXPENSES_DETAILS_REQUEST = "GetExpenseDetailsRequest";
        public const string GET_VALUES_REQUIRED_TO_CREATE_EXPENSES_REQUEST = "GetValuesRequiredToCreateExpensesRequest";
        /// <summary>
        /// Separate from GET_EXPENSE_COLUMNS_TO_SORT_REQUEST; the search value has "Search" between
        /// Expense and ColumnsToSort.
        /// </summary>
        public const string GET_EXPENSES_VIEW_SORTCOLUMS_LIST_REQUEST = "GetExpenseSearchColumnsToSortRequest";
        public const string GET_EXPENSE_ITEM_FIELDS_REQUEST = "GetExpenseItemFieldsRequest";
        public const string GET_ASSIGNED_TRACKCODES_REQUEST = "GetAssignedTrackCodesRequest";
        /// <summary>
        /// The value adds "Report": "SaveOrSubmitExpenseReportRequest".
        /// </summary>
        public const string SAVE_OR_SUBMIT_EXPENSE_REQUEST = "SaveOrSubmitExpenseReportRequest";
        public const string GET_MILEAGERATEANDDISTANCEUNITSFOR_MILEAGETYPE_REQUEST = "GetMileageRateAndDistanceUnitsForMileageTypeRequest";
        /// <summary>
        /// Mirrors REJECT_WAITINGFORAPPROVAL_TIMESHEETFOREDIT_REQUEST with "Expense" in place of
        /// "TimeSheet".
        /// </summary>
        public const string REJECT_WAITING_FOR_APPROVAL_EXPENSE_FOR_EDIT_REQUEST = "RejectWaitingForApprovalExpenseForEditRequest";

        //ExpenseApproval
        public const string FILTER_EXPENSES_FOR_APPROVAL_REQUEST = "FilterExpensesForApprovalRequest";
        public const string UPDATE_EXPENSEWILLPAYAMOUNT_REQUEST = "UpdateExpenseWillPayAmountRequest";
        public const string VALIDATE_EXPENSEITEM_REQUEST = "ValidateExpenseItemRequest";
        public const string APPROVE_DECLINE_EXPENSE_REQUEST = "ApproveDeclineExpenseRequest";
        /// <summary>
        /// The value says "Resources" in the plural:
        /// "GetResourcesToFilterExpenseForApprovalRequest".
        /// </summary>
        public const string GET_RESOURCE_TO_FILTER_EXPENSE_FOR_APPROVAL_REQUEST = "GetResourcesToFilterExpenseForApprovalRequest";
        public const string GET_EXPENSE_COLUMNS_TO_SORT_REQUEST = "GetExpenseColumnsToSortRequest";
        /// <summary>
        /// The identifiers for this pair say CREATE, while the values are
        /// "GetResourcesForExpensesRequest" and "GetProjectListForExpenseRequest".
        /// </summary>
        public const string GET_EXPENSE_CREATE_RESOURCES_REQUEST = "GetResourcesForExpensesRequest";
        public const string GET_EXPENSE_CREATE_PROJECTLIST_REQUEST = "GetProjectListForExpenseRequest";
        /// <summary>
        /// Extends GET_ASSIGNED_TRACKCODES_REQUEST's value with "ByTimesheetID".
        /// </summary>
        public const string GET_ASSIGNEDTRACKCODESBY_TIMESHEETID_REQUEST = "GetAssignedTrackCodesByTimesheetIDRequest";
        public const string FILTER_ADJUSTMENTS_FOR_APPROVAL_REQUEST = "FilterAdjustmentsForApprovalRequest";
        public const string GET_ADJUSTMENT_COLUMNS_TO_SORT_REQUEST = "GetAdjustmentColumnsToSortRequest";
        /// <summary>
        /// Together with the two lines above, these adjustment codes follow the approval pattern: a
        /// Filter code, a ColumnsToSort code, and an ApproveOrDecline code.
        /// </summary>
        public const string APPROVE_OR_DECLINE_ADJUSTMENT_REQUEST = "ApproveOrDeclineAdjustmentRequest";

        //Invoice
        public const string GET_CONSOLIDATEDINVOICE_PDF_REQUEST = "GetConsolidatedInvoicePDFRequest";
        /// <summary>
        /// Paired with GET_CONSOLIDATEDINVOICE_PDF_REQUEST; the values differ only in
        /// "Consolidated" against "Vendor".
        /// </summary>
        public const string GET_VENDORINVOICE_PDF_REQUEST = "GetVendorInvoicePDFRequest";

        //InvoiceApproval
        public const string APPROVE_OR_DECLINE_INVOICE_REQUEST = "ApproveOrDeclineInvoiceRequest";
        public const string FILTER_INVOICES_FOR_APPROVAL_REQUEST = "FilterInvoicesForApprovalRequest";
        /// <summary>
        /// Both "GetVendorInvoiceRequest" and "UpdateVendorInvoiceRequest" end with
        /// "VendorInvoiceRequest".
        /// </summary>
        public const string GET_VENDOR_INVOICE_REQUEST = "GetVendorInvoiceRequest";
        public const string UPDATE_VENDOR_INVOICE_REQUEST = "UpdateVendorInvoiceRequest";
        public const string GET_INVOICE_COLUMNS_TO_SORT_REQUEST = "GetInvoiceColumnsToSortRequest";
        public const string GET_VENDOR_INVOICE_COLUMNS_TO_SORT_REQUEST = "GetVendorInvoiceColumnsToSortRequest";
        public const string GET_VENDOR_INVOICE_STATUSES_TO_FILTER_REQUEST = "GetVendorInvoiceStatusesToFilterRequest";
        /// <summary>
        /// Sits among invoice approval codes, with the value "GetServiceInvoiceAttachmentsRequest".
        /// </summary>
        public const string GET_SERVICE_INVOICE_ATTACHMENTS_REQUEST = "GetServiceInvoiceAttachmentsRequest";
        //Instruction Sheet for Budget
        public const string FILTER_VENDOR_MISC_DOCUMENT_REQUEST = "FilterVendorMiscDocumentRequest";
        public const string MISC_DOC_COLUMNS_TO_SORT_REQUEST = "MiscDocColumnsToSortRequest";
        /// <summary>
        /// Has a GET_ prefix, but its value is the action "ApproveOrDeclineMiscDocRequest".
        /// </summary>
        public const string GET_APPROVE_OR_DECLINE_MISCDOC_REQUEST = "ApproveOrDeclineMiscDocRequest";
        /// <summary>
        /// The identifier spells RESON; the value is "MiscDocsDeclineReasonsRequest".
        /// </summary>
        public const string GET_APPROVE_OR_DECLINE_MISCDOC_RESON_DROPDOWN_REQUEST = "MiscDocsDeclineReasonsRequest";
        //Rebate Recconcilation
        public const string GET_MANAGER_APPROVE_OR_DECLINE_MISCDOCS_REQUEST = "FilterRebateApprovalRequest";
        /// <summary>
        /// This and the rebate codes below mirror the approval pattern of filter, sort, approve or
        /// decline, and decline reasons; the filter code above is named
        /// GET_MANAGER_APPROVE_OR_DECLINE_MISCDOCS_REQUEST but its value is
        /// "FilterRebateApprovalRequest".
        /// </summary>
        public const string REBATE_COLUMNS_TO_SORT_REQUEST = "RebateColumnsToSortRequest";
        public const string APPROVE_ORDECLINE_MANAGER_REBATES_REQUEST = "ApproveOrDeclineManagerRebatesRequest";
        public const string DECLINE_REASONS_MANAGER_REBATES_REQUEST = "DeclineReasonsManagerRebatesRequest";
        /// <summary>
        /// The value drops GET and pluralizes nothing: "DownloadRebateRequest".
        /// </summary>
        public const string GET_DOWNLOAD_REBATES_REQUEST  = "DownloadRebateRequest";
        /// <summary>
        /// Declared under the rebate label, but its value "SOWRFPDeclineReasonsRequest" belongs
        /// with the SOW RFP approval codes at the end of the class.
        /// </summary>
        public const string SOW_RFP_DECLINE_REASONS_REQUEST = "SOWRFPDeclineReasonsRequest";

        //PAYMENT
        public const string GET_SUPPLIER_PAYMENTS_REQUEST = "GetSupplierPaymentsRequest";
        /// <summary>
        /// The value is singular, "GetSupplierPaymentColumnsToSortRequest", while the identifier
        /// says PAYMENTS.
        /// </summary>
        public const string GET_SUPPLIER_PAYMENTS_COLUMNS_TO_SORT_REQUEST = "GetSupplierPaymentColumnsToSortRequest";

        public const string GET_SUPPLIER_PAYMENT_REFERENCES_REQUEST = "GetSupplierPaymentReferencesRequest";
        /// <summary>
        /// The identifier ends ATTACHMENTS, but the value is singular:
        /// "GetSupplierPaymentAttachmentRequest".
        /// </summary>
        public const string GET_SUPPLIER_PAYMENT_ATTACHMENTS_REQUEST = "GetSupplierPaymentAttachmentRequest";

        public const string FILTER_PAY_HISTORIES_REQUEST = "FilterPayHistoriesRequest";
        /// <summary>
        /// The identifier carries RESOURCE, which the value "GetPayHistoryColumnsToSortRequest"
        /// does not.
        /// </summary>
        public const string GET_RESOURCE_PAY_HISTORY_COLUMNS_TO_SORT_REQUEST = "GetPayHistoryColumnsToSortRequest";
        public const string GET_MEMBER_EARNINGS_STATEMENTS_REQUEST = "GetMemberEarningsStatementsRequest";

        //Account Security
        public const string MFA_ENROLLMENTAUTHENTICATION_REQUEST = "MFAEnrollmentAuthenticationSelectionRequest";
        /// <summary>
        /// The SMS enrollment steps use separate codes: enroll, confirm, and resend OTP.
        /// </summary>
        public const string MFA_SMS_ENROLLMENT_REQUEST = "MFASMSEnrollmentRequest";
        /// <summary>
        /// The value omits the MFA prefix that the neighbouring enrollment code has:
        /// "SMSEnrollmentConfirmationRequest".
        /// </summary>
        public const string SMS_ENROLLMENTCONFIRMATION_REQUEST = "SMSEnrollmentConfirmationRequest";
        public const string RESEND_SMS_ENROLLMENT_OTP_REQUEST = "ResendSMSEnrollmentOTPRequest";
        public const string COMPLETE_SMS_CHALLENGE_REQUEST = "CompleteSMSChallengeRequest";
        /// <summary>
        /// Separate from RESEND_SMS_ENROLLMENT_OTP_REQUEST; one resends at sign-in, the other
        /// during enrollment.
        /// </summary>
        public const string RESEND_SIGNIN_CHALLENGE_CODE_REQUEST = "ResendSignInChallengeCodeRequest";

        public const string AUTHENTICATION_APP_SETUP_REQUEST = "AuthenticationAppSetupRequest";
        /// <summary>
        /// The value has no "Code": "VerifySignInWithRecoveryRequest".
        /// </summary>
        public const string VERIFY_SIGNIN_WITH_RECOVERY_CODE_REQUEST = "VerifySignInWithRecoveryRequest";
        /// <summary>
        /// The value ends "ToMailRequest", not "ToEmail" as in the identifier.
        /// </summary>
        public const string RESEND_RECOVERY_CODE_TOEMAIL_REQUEST = "ResendRecoveryCodeToMailRequest";
        /// <summary>
        /// Parallels COMPLETE_SMS_CHALLENGE_REQUEST, with "TOTP" in place of "SMS".
        /// </summary>
        public const string COMPLETE_TOTP_CHALLENGE_REQUEST = "CompleteTOTPChallengeRequest";
        public const string VERIFY_AUTHENTICATOR_CODE_REQUEST = "VerifyAuthenticatorCodeRequest";

        public const string MFA_ENROLLMENT_MESSAGE_FOR_NEWUSER_REQUEST = "MFAEnrollmentMessageForNewUserRequest";
        public const string RESET_MFA_ENROLLMENT_REQUEST = "ResetMFAEnrollmentRequest";
        /// <summary>
        /// The value keeps the identifier's words: "MFAResetTabVisibilityRequest".
        /// </summary>
        public const string MFA_RESET_TAB_VISIBILITY_REQUEST = "MFAResetTabVisibilityRequest";

        //Onboarding
        public const string CONTACT_INFO_REQUEST = "ContactInfoRequest";

        /// <summary>
        /// The onboarding get codes have no "Get" in their values, as in "WelcomeRequest" and
        /// "PersonalInfoRequest", while their save counterparts begin with "Save".
        /// </summary>
        public const string GET_WELCOME_REQUEST = "WelcomeRequest";
        public const string GET_PERSONAL_REQUEST = "PersonalInfoRequest";
        public const string SAVE_CONTACT_INFO_REQUEST = "SaveContactInfoRequest";
        public const string SAVE_EMERGENCY_INFO_REQUEST = "SaveEmergencyInfoRequest";
        public const string SAVE_PERSONAL_INFO_REQUEST = "SavePersonalInfoRequest";

        /// <summary>
        /// Identifier spelled VERIFICATIOINFO, here and in its save counterpart; the values spell
        /// "EmployeeVerificationInfo".
        /// </summary>
        public const string GET_EMPLOYEE_VERIFICATIOINFO_REQUEST = "EmployeeVerificationInfoRequest";
        public const string GET_EMERGENCY_INFO_REQUEST = "EmergencyInfoRequest";
        public const string GET_TAX_INFO_REQUEST = "TaxInfoRequest";
        public const string SAVE_EMPLOYEE_VERIFICATIOINFO_REQUEST = "SaveEmployeeVerificationInfoRequest";
        /// <summary>
        /// The identifier says LISTABCCONTROL, while the value is "ListABCControlSettingRequest".
        /// </summary>
        public const string GET_LISTABCCONTROL_REQUEST = "ListABCControlSettingRequest";

        public const string GET_PAYMENT_INFO_REQUEST = "PaymentInfoRequest";
        public const string SAVE_PAYMENT_INFO_REQUEST = "SavePaymentInfoRequest";
        /// <summary>
        /// With GET_TAX_INFO_REQUEST, forms one get-and-save pair like the payment pair above.
        /// </summary>
        public const string SAVE_TAX_INFO_REQUEST = "SaveTaxInfoRequest";

        //Background
        public const string GET_BACKGROUND_INFO_REQUEST = "BackgroundInfoRequest";
        public const string GET_PERSONAL_DOCS_INFO_REQUEST = "PersonalDocsInfoRequest";
        /// <summary>
        /// The identifier has a double underscore after SAVE, and the value is the short
        /// "SaveDocsInfoRequest", with no "Personal".
        /// </summary>
        public const string SAVE__PERSONAL_DOCSINFO_REQUEST = "SaveDocsInfoRequest";
        /// <summary>
        /// The action codes in this group put the verb last in the value, for example
        /// "ResourceReferencesActionRequest" and "EmploymentHistoryActionRequest".
        /// </summary>
        public const string ACTION_RESOURCE_REFERENCES_REQUEST = "ResourceReferencesActionRequest";
        public const string GET_BENEFITS_ACKNOWLEDGEMENT_INFO_REQUEST = "BenefitsAcknowledgementInfoRequest";
        public const string ACTION_EMPLOYMENT_HISTORY_REQUEST = "EmploymentHistoryActionRequest";
        public const string SAVE_BENEFITS_ACKNOWLEDGEMENT_INFO_REQUEST = "SaveBenefitsAcknowledgementInfoRequest";
        public const string RESOURCE_LICENSE_ACTION_REQUEST = "ResourceLicenseActionRequest";
        public const string GET_RESOURCE_LIST_DOCUMENT_INFO_REQUEST = "ResourceDocumentListInfoRequest";
        /// <summary>
        /// Identifier spelled MOTER; the value is "MotorVehiclesActionRequest".
        /// </summary>
        public const string ACTION_RESOURCE_MOTER_VEHICLE_REQUEST = "MotorVehiclesActionRequest";
        /// <summary>
        /// Identifier spelled DCOUMENT; the value is "ResourceDocumentDownloadRequest".
        /// </summary>
        public const string RESOURCE_DCOUMENT_DOWNLOAD_REQUEST = "ResourceDocumentDownloadRequest";
        public const string UPDATE_ENROLLSTATUS_TO_PENDING_REVIEW_REQUEST = "UpdateEnrollStatusToPendingReviewRequest";
        public const string DELETE_DIRECT_DEPOSIT_RECORD_REQUEST = "DeleteDirectDepositRecordRequest";
        public const string GET_OFFER_LETTER_REQUEST = "OfferLetterInfoRequest";
        /// <summary>
        /// Double underscore after SAVE in the identifier; the value is
        /// "SaveEmploymentExplanationDetailsRequest".
        /// </summary>
        public const string SAVE__EMPLOYMENT_EXPLANATION_REQUEST = "SaveEmploymentExplanationDetailsRequest";
        public const string VALIDATE__EMPLOYMENT_BACKGROUNDINFOSECTION_REQUEST = "ValidateBackgroundInfoSectionRequest";
        /// <summary>
        /// This identifier, spelled PEROSNAL, does not end in _REQUEST, and its value
        /// "CheckDICandidateStatusRequest" has no word in common with it.
        /// </summary>
        public const string PEROSNAL_DI_VALIDATE = "CheckDICandidateStatusRequest";
        public const string EMPLOYEE_DOCUMENT_DOWNLOAD_REQUEST = "EmployeeDocumentDownloadRequest";
        /// <summary>
        /// Double underscore before REQUEST in the identifier; the value is "CheckStateTaxRequest".
        /// </summary>
        public const string CHECK_STATE_TAX__REQUEST = "CheckStateTaxRequest";
        /// <summary>
        /// DOCUSIGN
        /// </summary>
        /// <value>The request identifier.</value>
        public const string GET_RESOURCE_DOCUMENT_INFO_REQUEST = "ResourceDocumentInfoRequest";
        /// <summary>
        /// The summary above belongs to GET_RESOURCE_DOCUMENT_INFO_REQUEST only; the codes from
        /// here down carry no documentation.
        /// </summary>
        public const string DOCUSIGN_LOGSEND_REQUEST = "DocuSignLogSendRequest";
        /// <summary>
        /// Identifiers in this pair spell DOCSUSIGN, which differs from the spelling in the values.
        /// </summary>
        public const string PROCESS_DOCSUSIGN_REQUEST = "ProcessDocuSignStatusRequest";
        /// <summary>
        /// Adds "SOW" to the previous value; "ProcessSOWDocuSignStatusRequest" and its plain
        /// counterpart stay separate codes.
        /// </summary>
        public const string PROCESS_SOW_DOCSUSIGN_REQUEST = "ProcessSOWDocuSignStatusRequest";
        public const string DOCUMENT_DASHLET_DATA_REQUEST = "DocumentDashletDataRequest";
        public const string INITIALIZE_DOCUSIGN_REQUEST = "InitializeDocuSignRequest";

        //Message Center
        public const string GET_MESSAGING_LIST_REQUEST = "FilterMessageCenterDataRequest";
        public const string GET_IN_APP_MESSAGE_COLUMNS_SORT_REQUEST = "InAppMessageColumnsToSortRequest";
        public const string CREATE_NEW_IN_APP_MESSAGE_REQUEST = "CreateNewInAppMessageRequest";
        /// <summary>
        /// Identifier spelled REOSURCE; the value is "GetInAppResourcesRequest".
        /// </summary>
        public const string GET_NEW_IN_APP_MESSAGE_REOSURCE_REQUEST = "GetInAppResourcesRequest";
        public const string GET_NEW_IN_APP_MESSAGE_SUBJECTBODY_REQUEST = "GetInAppMessageSubjectAndBodyRequest";
        public const string SAVE_IN_APP_MESSAGE_REQUEST = "SaveInAppMessageRequest";
        /// <summary>
        /// The value begins with "MessageCenter", not "InApp":
        /// "MessageCenterViewReplyActionRequest".
        /// </summary>
        public const string IN_APP_MESSAGE_VIEW_REPLY_ACTION_REQUEST = "MessageCenterViewReplyActionRequest";
        public const string DISMISS_IN_APP_MESSAGE_REQUEST = "DismissInAppMessageRequest";
        public const string MARKREAD_IN_APP_MESSAGE_REQUEST = "MarkReadInAppMessageRequest";
        /// <summary>
        /// The value keeps the identifier's words: "RefreshBubbleCountInAppMessageRequest".
        /// </summary>
        public const string REFRESH_BUBBLECOUNT_IN_APP_MESSAGE_REQUEST = "RefreshBubbleCountInAppMessageRequest";

        public const string GET_FILTER_WORKORDERS_REQUEST = "FilterWorkOrdersRequest";
        public const string GET_DOCUMENT_DOWNLOAD_REQUEST = "DocumentDownloadRequest";
        public const string GET_DOCUMENT_INFO_REQUEST = "DocumentInfoRequest";
        /// <summary>
        /// The identifier says WORKER_DOCUMENT, but the value is "WorkOrdersColumnsToSortRequest",
        /// matching the work order filter code above.
        /// </summary>
        public const string WORKER_DOCUMENT_COLUMNS_TO_SORT_REQUEST = "WorkOrdersColumnsToSortRequest";

        /// <summary>
        /// The identifier says LIST, while the value is "FilterSupplierDocumentRequest".
        /// </summary>
        public const string DOCUMENTS_LIST_REQUEST = "FilterSupplierDocumentRequest";
        public const string DOCUMENT_COLUMNS_TO_SORT_REQUEST = "DocumentColumnsToSortRequest";
        public const string GET_DOCUMENT_ATTACHMENTS_REQUEST = "GetDocumentAttachmentsRequest";
        /// <summary>
        /// The value is singular, "DeleteDocumentAttachmentRequest", while the identifier says
        /// ATTACHMENTS.
        /// </summary>
        public const string DELETE_DOCUMENT_ATTACHMENTS_REQUEST = "DeleteDocumentAttachmentRequest";
        public const string SAVE_DOCUMENT_ATTACHMENT_REQUEST = "SaveDocumentAttachmentRequest";

        /// <summary>
        /// The identifier speaks of a project document list, but the value is
        /// "GetEnrollmentListByDivisionRequest".
        /// </summary>
        public const string GET_PROJECT_DOCUMENT_LIST_REQUEST = "GetEnrollmentListByDivisionRequest";
        public const string GET_OTHER_DOCUMENT_AND_SECTION_REQUEST = "GetOtherDocumentsAndDocumentSectionsRequest";
        public const string GET_COMPLETED_AND_PENDING_DOCUMENTS_REQUEST = "GetCompletedAndPendingDocumentsRequest";
        /// <summary>
        /// The value carries SOW, "AssignToSomeoneElseSOWDocumentRequest", which the identifier
        /// leaves out.
        /// </summary>
        public const string ASSIGN_TO_SOMEONEELSE_DOCUMENT_REQUEST = "AssignToSomeoneElseSOWDocumentRequest";
        public const string GET_PROVISION_ACKNOWLEDGMENT_REQUEST = "ProvisionAcknowledgmentRequest";
        /// <summary>
        /// The identifier says APPLY and DECISION, while the value is "AcknowledgeDecisionRequest".
        /// </summary>
        public const string APPLY_ACKNOWLEDGMENT_DECISION_REQUEST = "AcknowledgeDecisionRequest";

        /// <summary>
        /// The value starts with "Is": "IsEmailSuppressedRequest".
        /// </summary>
        public const string EMAIL_SUPRESSED_REQUEST = "IsEmailSuppressedRequest";
        /// <summary>
        /// The value spells "Suppresion", so a search for "Suppression" finds the other two codes
        /// in this group but not this one.
        /// </summary>
        public const string EMAILSUPPRESSIONDETAILSREQUEST = "EmailSuppresionDetailsRequest";
        public const string REMOVEEMAILSUPPRESSIONMOBILEREQUEST = "RemoveEmailSuppressionMobileRequest";

        public const string SOWTIMESHEETDETAILSREQUEST = "SOWTimesheetDetailsRequest";
        /// <summary>
        /// Separate from SOWTIMESHEET_LIST_SEARCH_REQUEST; the values are
        /// "FilterSOWTimesheetListRequest" and "SearchSOWTimesheetListRequest".
        /// </summary>
        public const string SOWTIMESHEET_LIST_REQUEST = "FilterSOWTimesheetListRequest";
        public const string SOWTIMESHEET_RESOURCE_LIST_REQUEST = "SOWTimesheetResourceListRequest";
        public const string SOWTIMESHEET_ENGAGEMENT_LIST_REQUEST = "SOWTimesheetEngagementListRequest";
        public const string SOWTIMESHEET_PERIODENDING_LIST_REQUEST = "SOWTimesheetPeriodEndingListRequest";
        public const string SOWTIMESHEET_ENTRY_REQUEST = "SOWTimesheetEntryRequest";
        /// <summary>
        /// One code, "SubmitCancelSOWTimesheetRequest", names both submit and cancel; bulk cancel
        /// has its own code.
        /// </summary>
        public const string SUBMITCANCEL_SOWTIMESHEET_REQUEST = "SubmitCancelSOWTimesheetRequest";
        public const string SOWTIMESHEET_LIST_SEARCH_REQUEST = "SearchSOWTimesheetListRequest";
        public const string SOWTIMESHEET_LIST_COLUMNS_TO_SORT_REQUEST = "SOWTimesheetColumnsToSortRequest";
        /// <summary>
        /// The value is "SaveSOWTimesheetRequest", with the verb first, unlike the identifier.
        /// </summary>
        public const string SOWTIMESHEET_SAVE_TIMESHEET_REQUEST = "SaveSOWTimesheetRequest";
        public const string BULK_CANCEL_SOWTIMESHEET_REQUEST = "BulkCancelSOWTimesheetRequest";

        /// <summary>
        /// The value is "SearchSOWTimesheetApprovalListRequest", with Search first, though the
        /// identifier reads SOW_APPROVE.
        /// </summary>
        public const string SOW_APPROVE_TIMESHEET_LIST_REQUEST = "SearchSOWTimesheetApprovalListRequest";
        public const string SOW_APPROVE_OR_DECLINE_TIMESHEET_REQUEST = "ApproveOrDeclineSOWTimesheetsRequest";
        /// <summary>
        /// Separate from SOWTIMESHEET_LIST_COLUMNS_TO_SORT_REQUEST; the approval value adds
        /// "Approval".
        /// </summary>
        public const string SOW_TIMESHEET_APPROVAL_COLUMNS_TO_SORT_REQUEST = "SOWTimesheetApprovalColumnsToSortRequest";

        public const string FILTER_SOW_RFP_APPROVAL_REQUEST = "FilterSOWRFPApprovalRequest";
        public const string SOW_RFP_APPROVAL_COLUMNS_TO_SORT_REQUEST = "SOWRFPApprovalColumnsToSortRequest";
        /// <summary>
        /// With the filter and sort codes above, follows the approval pattern; its decline reasons
        /// code, SOW_RFP_DECLINE_REASONS_REQUEST, is declared in the rebate group.
        /// </summary>
        public const string APPROVE_OR_DECLINE_SOW_RFP_REQUEST = "ApproveOrDeclineSOWRFPRequest";
    }
}
