/*
 * Gives each email event kind a fixed integer code. Every member sets its value explicitly, so
 * moving or regrouping members changes no number, while editing a number changes which member an
 * integer converted to this type selects. Members sit in topic groups separated by blank lines,
 * but values are not sorted within or across groups: the submission group alone mixes 5, 7 and
 * 382. Because the backing type is int, any integer converts to this type, and one with no member
 * keeps its number but has no name.
 */
namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Values span 1 to 484 with holes, for example 89, 119 and 121 to 124; for such a number
    /// Enum.IsDefined returns false and ToString returns only the digits.
    /// </summary>
    public enum EmailEventType
    {
        /// <summary>
        /// Expense report events use 1 to 4, the lowest codes in the type; 5 and 6 belong to the
        /// submission and distribution groups.
        /// </summary>
        ExpRptApproved = 1,
        ExpRptRejected = 2,
        ExpRptWaitingForManagerApproval = 3,
        ExpRptReceiptRejectionNotification = 4,


        /// <summary>
        /// Declared order is not numeric order here: ReqSubmissionSubmitNew is 7, the withdraw code
        /// below it is 5, and ReqMultipleCandSubmission is 382. A range test such as 5 to 77 would
        /// miss 382 and also catch unrelated codes like 8 and 9.
        /// </summary>
        ReqSubmissionSubmitNew = 7,
        ReqMultipleCandSubmission = 382,
        ReqSubmissionWithdraw = 5,
        ReqSubmissionDecline = 13,
        /// <summary>
        /// Hire, interview, counter, closed and cancelled run 16 to 20 in a row; 14 and 15, between
        /// decline and hire, are ReqManagerSubmit and ReqOpen.
        /// </summary>
        ReqSubmissionHire = 16,
        ReqSubmissionRequestInterview = 17,
        ReqSubmissionRequestCounter = 18,
        ReqSubmissionClosed = 19,
        ReqSubmissionCancelled = 20,
        /// <summary>
        /// The MSP codes 31 to 33 are consecutive, but the MSP withdraw code is 77; 34 and 35 fall
        /// to PasswordReset and ReqDistVendorAcceptAfterDecline.
        /// </summary>
        ReqSubmissionSubmitMSPNew = 31,
        ReqSubmissionMSPApprove = 32,
        ReqSubmissionMSPDecline = 33,
        /// <summary>
        /// Offer codes take 64 to 67 without gaps; 68, the next number, is ProjectAmendment in a
        /// later group.
        /// </summary>
        ReqSubmissionOffered = 64,
        ReqSubmissionOfferAccepted = 65,
        ReqSubmissionOfferWithdrawn = 66,
        ReqSubmissionPreIdentifiedHire = 67,
        ReqSubmissionMSPWithdraw = 77,

        /// <summary>
        /// Interview scheduling and candidate withdrawal use 297, 298 and 323, far from the other
        /// requisition submission codes.
        /// </summary>
        RequisitionInterviewScheduled = 297,
        RequisitionInterviewCancelled = 298,
        RequestedCandidateWithdrawn = 323,

        /// <summary>
        /// ReqDistributionNew is 8 while the decline code below it is 6, and
        /// ResendReqDistributionNew is 441; the resend number can't be derived from 8.
        /// </summary>
        ReqDistributionNew = 8,
        ReqDistributionVendorDecline = 6,
        ReqDistributionClosed = 21,
        ReqDistributionCancelled = 22,
        ReqDistVendorAcceptAfterDecline = 35,
        ReqDistributionWithdrawn = 36,
        ReqDistributionOnHold = 69,
        ResendReqDistributionNew = 441,


        RequestForMSPApproval = 9,

        ReqManagerSubmit = 14,
        ReqOpen = 15,

        /// <summary>
        /// Timesheet approval codes 10 to 12 fill the gap between 9 and 13; the digest and negative
        /// sick accrual forms of TSWaitingManagerApproval are separate values, 307 and 320.
        /// </summary>
        TSWaitingManagerApproval = 10,
        TSApproved = 11,
        TSRejected = 12,

        ContactAdded = 23,

        PwdInfo = 24,

        ProjectApproved = 25,

        /// <summary>
        /// The requisition approval request codes run 26 to 30 in declaration order, with the
        /// renotify form at 27.
        /// </summary>
        ReqRequestForApproval = 26,
        ReqRequestForApprovalRenotify = 27,
        ReqApprovalRequestApprovedAutoPost = 28,
        ReqApprovalRequestApproved = 29,
        ReqRequestForApprovalDeclined = 30,

        ReqDistributionSourcingNew = 37,

        /// <summary>
        /// PasswordReset is 34; other password codes are separate values, ResourcePasswordReset 73,
        /// AdminPasswordReset 78, ResourcePassword 81, ResetPassword 288 and
        /// ExternalUserPasswordResetNotification 403, so handling one does not handle the others.
        /// </summary>
        PasswordReset = 34,

        /// <summary>
        /// Time reminder codes 40 to 43 are consecutive, but the current-month missing-time
        /// reminder is 351 and the reminder without proxy is 402.
        /// </summary>
        MissingTimeReminder = 40,
        MissingTimeReminderForCurrentMonth = 351,
        InProgressTimeReminder = 41,
        RejectedTimeReminder = 42,
        WaitingForManagerApprovalTimeReminder = 43,

        /// <summary>
        /// Project limit reminders use 44 to 46; the total limit reminder of the same family is
        /// 339.
        /// </summary>
        ProjectTimeLimitReminder = 44,
        ProjectExpenseLimitReminder = 45,
        ProjectExpirationReminder = 46,

        VendorValidating = 47,
        VendorApproved = 48,
        VendorClosed = 49,
        VendorRejected = 50,

        MemberLoginNameChanged = 51,
        MemberInfoChanged = 52,

        /// <summary>
        /// Timesheet and expense adjustment approvals are 53 and 54, followed by AdjustmentRejected
        /// at 55; the SOW adjustment pair is 332 and 333.
        /// </summary>
        TSAdjustmenWaitingManagerApproval = 53,
        ExpAdjustmenWaitingManagerApproval = 54,
        AdjustmentRejected = 55,

        AutoTerminations = 56,

        /// <summary>
        /// Declared between 56 and 57 though its value is 324, one above
        /// RequestedCandidateWithdrawn.
        /// </summary>
        VendorAgreementValidationAndApprovalRequired = 324,

        /// <summary>
        /// Notes email codes run 57 to 63; notes codes added outside this block are 120, 219, 334,
        /// 347 and 352.
        /// </summary>
        RequisitionNotesEmail = 57,
        ReqSubmissionNotesEmail = 58,
        ReqSubActivityNotesEmail = 59,
        ProjectNotesEmail = 60,
        TimesheetNotesEmail = 61,
        ExpenseNotesEmail = 62,
        InvoiceNotesEmail = 63,

        ProjectAmendment = 68,

        ClientInvoiceEmail = 70,

        UsernameChanged = 71,

        ResourceW2WelcomeEmail = 72,
        ResourcePasswordReset = 73,

        VendorDocumentTracking = 74,
        MemberDocumentTracking = 75,

        ResourcePendingReview = 76,
        /// <summary>
        /// 76 is followed by 78 because 77 is ReqSubmissionMSPWithdraw in the submission group.
        /// </summary>
        AdminPasswordReset = 78,
        AdminRegistrationEmail = 79,

        /// <summary>
        /// 80 to 88 run in a row; no member holds 89, and the next group starts at 90.
        /// </summary>
        ReqApprovalEmailNotificationItemType = 80,
        ResourcePassword = 81,
        AribaUserNotExist = 82,
        ProjApprovalRequiredbyManagers = 83,
        ProjApprovedbyall = 84,
        ProjDeclinedinApprovalprocess = 85,
        ProjStatusChanged = 86,
        ProjNonCompliance = 87,
        ProjApprovalEmailNotificationItemType = 88,

        DocusignEmailNotificationToApprover = 90,
        DocusignEmailNotificationToApproverForSNP = 91,
        ClientConsolidatedInvoiceEmail = 92,

        ProxyApproverAssignedByManagers = 93,
        ResourceSNPWelcomeEmail = 94,
        NotifyManagerOfOtherAssignments = 95,

        VendorNotificationForCOIExpiration = 96,

        /// <summary>
        /// 97 through 118 continue without a gap across the next groups; 119 is skipped, so
        /// EvaluationNotesEmail takes 120.
        /// </summary>
        ManagerNewICForValidation = 97,
        ResourceSNPWelcomeEmailForIndependentContractor = 98,
        AutoTerminationFailure = 99,
        ManagerNotAssignedOnORGUnit = 100,
        RequisitionCandidateSelected = 101,
        RequisitionMSPCounterOffer = 102,
        RequisitionSupplierCounterOffer = 103,
        RequisitionRateConfirmed = 104,
        RequisitionRequisitionPreIdentifiedErrorImportingXML = 105,

        ConsolidatedInvoiceApprovalRequiredbyManager = 106,
        ConsolidatedInvoiceApprovedbyManager = 107,
        ConsolidatedInvoiceDeclinedbyManager = 108,

        ReqsubmissionApprovalRequiredbyManagers = 109,
        Surveys = 110,
        ReqsubmissionDeclinedinApprovalprocess = 111,
        ReqsubmissionApprovedbyAll = 112,
        NewServiceProviderContactAdded = 113,
        ProjectExtentionImport = 114,
        ConsolidatedProjectApprovalNotification = 115,
        ConsolidatedAdjustmentApprovalNotification = 116,
        ConsolidatedRequisitionApprovalNotification = 117,
        ProjectApproverNeedMoreInformation = 118,
        EvaluationNotesEmail = 120,
        /// <summary>
        /// Codes jump from 120 to 125 and then run without a gap to AutomaticallyApproveTimesheet
        /// at 164; 165 is ProjStatusChangedToComplete, declared much further down.
        /// </summary>
        ProjectExtensionApprovalRequiredbyManagers = 125,
        ProjectRateChangeApprovalRequiredbyManagers = 126,
        ProjectGeneralDataChangeApprovalRequiredbyManagers = 127,
        EvaluationOpenedForCM = 128,
        RequisitionAndComplianceEvaluationOpenedForSP = 129,
        ComplianceQuestionnaireRequiresReviewForHM = 130,
        ManagerQuestionnaireSubmittedForCM = 131,
        ServiceProviderQuestionnaireSubmittedForCM = 132,
        ComplianceQuestionnaireRequiresReviewForSP = 133,
        ServiceProviderBusinessInformationSubmittedForCM = 134,
        ServiceProviderSupportingDocumentSubmittedForCM = 135,
        SupportingDocumentRejectedForSP = 136,
        SupportingDocumentAddedForSP = 137,
        EvaluationRecommendationSubmitted = 138,
        EvaluationRecommendationSubmittedRequisitionClosedForCDM = 139,
        EvaluationRecommendationSubmittedRequisitionPendingApprovalForManager = 140,
        EvaluationDecisionSubmittedRequisitionClosedForHMAndCM = 141,
        EvaluationDecisionSubmittedRequisitionPendingApprovalForHMAndCM = 142,
        EvaluationNoteSubmittedForSPOrHM = 143,
        EvaluationNoteSubmittedByPrimaryManagerOrServiceProviderForCM = 144,
        RequisitionDeclinedDuringApprovalProcessForCM = 145,
        RequisitionCancelledForCM = 146,
        RequisitionCancelledForSP = 147,
        RequisitionApprovedForCM = 148,
        RequisitionDeclinedDuringApprovalProcessForSP = 149,
        SOWApprovalRequiredByManagers = 150,
        SOWApprovalRequiredByManagersRenotification = 151,
        SOWRequisitionApprovedForCMAndHM = 152,
        SOWDeclinedInApprovalProcess = 153,
        ProjectAmendmentClientCustomReasonTypeApprovalRequiredbyManagers = 154,
        RecommendationTypeQualifiedForSP = 155,
        RecommendationTypeNotQualifiedForSP = 156,
        ProjStatusChangedToClosed = 157,
        /// <summary>
        /// The 30 in this name is not the value, which is 158; the expired-today and past-expiry
        /// codes below are 159 to 161.
        /// </summary>
        ComplianceSupportingDocumentWillExpireIn30DaysSP = 158,
        ComplianceSupportingDocumentExpiredToDaySP = 159,
        ComplianceSupportingDocumentPastExpiredDateSP = 160,
        ComplianceSupportingDocumentPastExpiredDateCM = 161,
        SOWApprovalRequiredByAdmin = 162,
        SOWApprovalRequiredByAdminRenotification = 163,
        AutomaticallyApproveTimesheet = 164,
        /// <summary>
        /// SOW service invoice, change request and engagement codes run 201 to 220 without gaps.
        /// Below 201, 165 to 174 and 180 to 183 are declared elsewhere in this type, and no member
        /// holds 175 to 179 or 184 to 200.
        /// </summary>
        SOWServiceInvoiceRequiresManagerApproval = 201,
        SOWServiceInvoiceRequiresMoreInformation = 202,
        SOWServiceInvoiceApprovedwithLineItemVetos = 203,
        SOWServiceInvoicehasbeenApproved = 204,
        SOWServiceInvoicehasbeenRejected = 205,
        SOWChangeRequestRequiresApproval   = 206,
        SOWChangeRequestHasBeenApproved   = 207,
        SOWChangeRequestHasBeenRejected   = 208,
        SOWAgreementNeedsApprovalNotification   = 209,
        /// <summary>
        /// Day counts in these names are not their values: 30, 20, 14 and 7 days map to 210 to 213,
        /// and (EmailEventType)30 is ReqRequestForApprovalDeclined.
        /// </summary>
        SOWEngagementEndingin30days = 210,
        SOWEngagementEndingin20days = 211,
        SOWEngagementEndingin14days = 212,
        SOWEngagementEndingin7days = 213,
        /// <summary>
        /// Likewise the percentages map to 214 to 216; (EmailEventType)70 is ClientInvoiceEmail,
        /// not a spend notice.
        /// </summary>
        SOWSpend70PerExhausted  = 214,
        SOWSpend80PerExhausted = 215,
        SOWSpend90PerExhausted = 216,
        SOWPOItemsComplete = 217,
        SOWReleaseFundsRequest = 218,
        SOWEngagementNoteEmail = 219,
        SOWFundsReleasedForInvoicing = 220,
        /// <summary>
        /// 250 to 253 are consecutive, though 253 is declared below 379 and 380, and 254 to 256
        /// have no member.
        /// </summary>
        NotificationthatCOIhasExpired = 250,
        NotificationofSupplierCompliant = 251,
        NotificationofOutOfComplianceDuetoNinetydays = 252,
        /// <summary>
        /// 331 and 364 are declared in this SOW block although their neighbours are in the 200s;
        /// 365 has no member.
        /// </summary>
        SOWEngagementReviewScoreNotificationToManager = 331,
        SOWEngagementPrimaryManagerChanged = 364,

        /// <summary>
        /// The service provider forms of the change request outcomes are 379 and 380, separate
        /// values from 207 and 208.
        /// </summary>
        SOWChangeRequestHasBeenApprovedToSP = 379,
        SOWChangeRequestHasBeenRejectedToSP = 380,
        PIRequisitionResourceExistsWithSameEmail = 253,
        SOWServiceProviderWorkerAddedByVelvanixRepresentative = 257,
        SOWServiceProviderWorkerAddedByProviderManager = 258,
        IBMRequisitionImportFAILURE = 259,
        IBMRequisitionImportSUCCESS = 260,
        /// <summary>
        /// Provisioning codes run 261 to 272 without gaps; the date change codes at the end are 271
        /// for SOW and 272 for staff augmentation.
        /// </summary>
        SOWProvisioningRequestToProvisioners = 261,
        SOWDeprovisioningRequestToProvisioners = 262,
        SOWReleaseProvisioningRequest = 263,
        SOWReleaseProvisioningRequestNoLongerNeeded = 264,
        SOWProvisioningRequestToServiceProviderManager = 265,
        SOWDeprovisioningRequestToServiceProviderManager = 266,
        StaffAugProvisioningRequestToProvisioners = 267,
        StaffAugDeprovisioningRequestToProvisioners = 268,
        StaffAugProvisioningRequestToSupplierContact = 269,
        StaffAugDeprovisioningRequestToSupplierContact = 270,
        SOWProvisioningDateChange = 271,
        StaffAugProvisioningDateChange = 272,
        CertificateVerificationsRequiringMoreInformation = 273,
        CertificateVerificationsThatHaveExpired = 274,
        CertificatesThatAreAboutToExpire = 275,
        /// <summary>
        /// 275 is followed by 277 because 276 is
        /// ProjectExtensionAndRateChangeApprovalRequiredByManagers, declared further down.
        /// </summary>
        DocumentExpirationWarningOne = 277,
        DocumentExpirationWarningTwo = 278,
        CertificateExpirationWarningTwo = 279,
        CertificateExpiredToSubmitted = 280,
        DocumentsHaveExpired = 281,
        CertificateNeedMoreInfoToSubmitted = 282,
        /// <summary>
        /// Between this code, 283, and its notification form, 289, lie 284, 285 and 288 declared
        /// below, 287 declared next, and 286, which has no member.
        /// </summary>
        TSFutureDatedManagerApproval = 283,
        VendorEFTPaymentPercentageDoesNotEqualToHundred = 287,

        ResetPassword = 288,

        /// <summary>
        /// 165 is declared here, far from the 150 to 164 run it continues numerically.
        /// </summary>
        ProjStatusChangedToComplete = 165,

        ProjectAmendmentSupplierWorkOrderNotification = 285,

        ProjectSupplierWorkOrderNotification = 284,

        ProjectExtensionAndRateChangeApprovalRequiredByManagers = 276,

        TSFutureDatedManagerApprovalNotification = 289,

        AutoActivation = 290,
        AutoActivationFailure = 291,

        ProjectInitialOfferLetterNotification = 292,

        ProjectAmendmentOfferLetterNotification = 293,
        RequisitionCandidateOfferRescinded = 294,

        RequisitionReopenedToVendors = 295,

        RequisitionSubmissionStatusIsUpdatedFromClosed = 296,
        SupportTicketEmail = 299,

        ExposureAllocationFailed = 300,

        RapidPayRejection = 301,

        SOWEngagementLastInvoiceSubmitted = 302,
        SOWEngagmentHasReachedEndDate = 303,
        InvoiceChasing = 304,

        ProjectStatusChangedToPendingStart = 305,

        /// <summary>
        /// 317 to 319 are declared before the digest codes 306 to 315; 316 has no member.
        /// </summary>
        ResourceACAAcknowledgementFormResignRequired = 317,

        ResourceAutoEnrollmentSuccess = 318,
        ResourceAutoEnrollmentFailure = 319,


        /// <summary>
        /// Each digest code has its own number unrelated to its plain counterpart, for example
        /// DigestEmailReqOpen is 308 while ReqOpen is 15.
        /// </summary>
        DigestEmailExpRptWaitingForManagerApproval = 306,
        DigestEmailTSWaitingManagerApproval = 307,
        DigestEmailReqOpen = 308,
        DigestEmailReqDistributionClosed = 309,
        DigestEmailReqDistributionCancelled = 310,
        DigestEmailProjectApproved = 311,
        DigestEmailReqSubmissionMSPApprove = 312,
        DigestEmailWaitingForManagerApprovalTimeReminder = 313,
        DigestEmailProjApprovedbyAll = 314,
        DigestEmailProjectExpirationReminder = 315,
        /// <summary>
        /// The negative sick accrual forms, 320 and 321, are values separate from 10 and 53.
        /// </summary>
        TSWaitingManagerApprovalWithNegativeSickAccrualBalance = 320,
        TSAdjustmenWaitingManagerApprovalWithNegativeSickAccrualBalance = 321,


        ArchivedFileRetrievalNotification = 322,


        RequisitionVelvaNixCandidateRequest = 325,

        ServiceProviderMessageNotification = 326,
        ProjectCompletedResourceReviewNotificationToManager = 327,
        DocumentsNotReceived = 328,
        /// <summary>
        /// ESSEmail, 330, is declared before 329; the 14 in ProjectTenureLimitIn14Days is not its
        /// value.
        /// </summary>
        ESSEmail = 330 ,
        ProjectTenureLimitIn14Days = 329,
        // RFP
        #region RFP
        ServiceProviderAddedToRFP = 169,
        /// <summary>
        /// The RFP block holds 166 to 174 and 180 to 183, listed with 169 first; the region
        /// directive only folds the editor view and changes no value.
        /// </summary>
        RFPDeclinedByServiceProvider = 166,
        RFPResponseSubmittedByServiceProvider = 167,
        ServiceProviderRemovedFromRFP = 168,
        ServiceProviderReactivated = 170,
        ServiceProviderAwardedRFP = 171,
        ServiceProviderNotAwardedRFP = 172,
        RFPIsCancelled = 173,
        StakeholderNotificationofAwardedRFP = 174,
        RFPHiringManagerAnsweredQuestion = 180,
        RFPServiceProviderAskedQuestion = 181,    
        AwardedRFPDeclinedByServiceProvider = 182,
        AwardedRFPAcceptedByServiceProvider = 183,
        #endregion

       
        /// <summary>
        /// After the RFP block, codes mostly climb in declaration order from 332, with holes such
        /// as 361, 365, 387 and 388.
        /// </summary>
        SOWAdjustmenWaitingManagerApproval = 332,
        SOWAdjustmentRejected = 333,

        AdjustmentNotesEmail = 334,


        SOWRequisitionWorkerstabLocked = 335,
        SOWRequisitionWorkerstabUnlocked = 336,
        SOWRequisitionMilestonetabLocked = 337,
        SOWRequisitionMilestonetabUnlocked = 338,

        ProjectTotalLimitReminder = 339,


        /// <summary>
        /// Change request approval codes run 340 to 343, the renotify form last at 343.
        /// </summary>
        RequisitionCRApprovalRequiredbyManagers = 340,
        RequisitionCRApprovedByAll = 341,
        RequisitionCRDeclinedinApprovalProcess = 342,
        RequisitionCRApprovalRequiredbyManagersRenotification = 343,

        RequisitionSpendIncreasereApprovalByAll = 344,
        SOWRequisitionSave = 345,

        SOWRequisitionNonCompliantServiceProviderSelected = 346,

        SOWServiceInvoiceNotesEmail = 347,

        RequisitionChangeRequestNotificationtoApproversManagers = 348,
        VendorInvoiceCustomSaleTaxNotification = 349,
        VendorInvoiceCustomSaleTaxNotificationReminder = 350,
        ResourceNotesEmail = 352,
        VendorInvoiceSupplierInputNotification = 353,
        VendorInvoiceSupplierInputNotificationReminder = 354,
        SOWRequisitionNewServiceProviderCreated = 355,

        RequisitionAcceptedOfferDeclinedByMSP = 356,
        RequisitionOfferDeclinedBySupplier = 357,

        ManagedProjectReachingSpendLimit = 358,

        RequisitionInterviewFeedbackReminder = 359,
        ResourceAnnualBenefitsSurvey = 360,

        EmailTrackingForEmailFromSP = 362,

        CountersignatureSupplierWorkOrderNotification = 363,

        /// <summary>
        /// Preapproval codes run 366 to 375; each manager and admin request, plain or renotify, has
        /// a separate first-approver form.
        /// </summary>
        PreapprovalRequiredByManagersFirstapprover = 366,
        PreapprovalRequiredBYManagers = 367,
        PreapprovalRequiredByAdminFirstApprover = 368,
        PreapprovalRequiredByAdmin = 369,
        PreapprovalRequiredByManagersRenotificationFirstApprover = 370,
        PreapprovalRequiredByManagersRenotification = 371,
        PreapprovalRequiredByAdminRenotificationFirstApprover = 372,
        PreapprovalRequiredByAdminRenotification = 373,
        DeclinedPreapprovaProcess = 374,
        RequisitionPreapprovedHM = 375,

        /// <summary>
        /// SOW signature codes are 376 to 378; the change request signature codes follow the same
        /// order at 394 to 396.
        /// </summary>
        SOWSignaturesAreRequiredToClient = 376,
        SOWSignaturesAreRequiredToSP = 377,
        SOWSignaturesAreComplete = 378,

        AdminUserGDPRUserRemovalStatus = 381,

        ReqSubmissionSupplierRequestInterview = 383,

        SOWEngagementWorkerstabLocked = 384,
        SOWEngagementWorkerstabUnocked = 385,


        AdminUserBankInformtionChanged = 386,
        PayAgentSupplierInvoiceSend = 389,
        SMSSubscriptionConfirmation = 390,

        OnBoardingDocumentChasingResource = 391,
        OnBoardingDocumentChasingSupplier = 392,

        ResourceActivation = 393,

        ChangeRequestSignaturesAreRequiredToClient = 394,
        ChangeRequestSignaturesAreRequiredToSP = 395,
        ChangeRequestSignaturesAreComplete = 396,
        ChangeRequestCanceled = 397,
        AdminUserBankInformtionOfSupplierChanged = 398,
        ResourceNameAddressChangeRequest = 399,
        ResourceNameAddressChangeDocumentsReceived = 400,
        ResourceNameAddressChangeRequestCompleted = 401,
        WaitingForManagerApprovalTimeReminderWithoutProxy = 402,
        ExternalUserPasswordResetNotification = 403,
        InternalUserAdminUserRoleConsolidationSuccess = 404,
        NonAdminUserRoleConsolidationSuccess = 405,
        InvoiceConsolidationProcessFailureNotification = 406,
        SupplierDivisionDocumentExpiring = 407,
        SupplierDivisionDocumentExpired = 408,
        SupplierAgreementDocumentExpiring = 409,
        SupplierAgreementDocumentExpired = 410,


        /// <summary>
        /// Message type codes run 411 to 426 in declaration order, continuing without a gap through
        /// 431.
        /// </summary>
        MessageTypesInterviewCancellation = 411,
        MessageTypesInterviewConfirmation = 412,
        MessageTypesInterviewFeedback = 413,
        MessageTypesInterviewNoCallNoShow = 414,
        MessageTypesInterviewReschedule = 415,
        MessageTypesOffboardingEquipment = 416,
        MessageTypesOffboardingGeneral = 417,
        MessageTypesResourceAttendance = 418,
        MessageTypesResourceCoaching = 419,
        MessageTypesResourceCorrectiveAction = 420,
        MessageTypesResourceDayOneDetails = 421,
        MessageTypesResourceGeneral = 422,
        MessageTypesResourceNoCallNoShow = 423,
        MessageTypesResourceTimesheet = 424,
        MessageTypesResourceTraining = 425,
        MessageTypesTimesheetApproval = 426,
        MiscellaneousDocumentNewCreditMemoApprovalRequired = 427,
        MiscellaneousDocumentsCreditMemoDeclined = 428,
        ResourceSOWWelcomeEmail = 429,
        RequisitionSOWReadyforProcurement = 430,


        /// <summary>
        /// 437 and 440 are declared before 432; no member holds 433 to 436.
        /// </summary>
        ResourceEnrollmentInitiated = 431,
        ManagerResourceSOWWelcomeEmail = 437,

        ResourceDocumentNotReceivedSOWProjectisNonCompliant = 440,
        RebatePlanWaitingForManagerApproval = 432,


        /// <summary>
        /// 438, 439, 442 and 443 surround 440 and 441, the latter being ResendReqDistributionNew in
        /// the distribution group.
        /// </summary>
        RebateDeclinedByCustomerManager = 438,
        RebateNotificationForTheSupplierWithACheckPayType = 439,
        MiscellaneousDocumentNewRebatesApprovalRequired = 442,
        MiscellaneousDocumentsRebatesDeclined = 443,
        StaffAugProvisioningEquipmentAcknowledgmentPending = 446,
        WorkerProvisioningAcknowledgementPending = 451,
        /// <summary>
        /// 484 is the highest code; 452 to 483 have no member.
        /// </summary>
        PaidUnapprovedTimesheetPendingManagerApproval = 484
    }
}
