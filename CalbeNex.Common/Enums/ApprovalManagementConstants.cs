namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// ApprovalActionType
    /// </summary>
    public enum ApprovalActionType
    {
        /// <summary>
        /// Approve
        /// </summary>
        Approve = 1,

        /// <summary>
        /// Decline
        /// </summary>
        Decline = 2,

        /// <summary>
        /// Approval Action Type - Need More Information
        /// </summary>
        NeedMoreInformation = 3,

        /// <summary>
        /// Approval Action Type - Decline Without Reason
        /// </summary>
        DeclineWithoutReason = 4,

        /// <summary>
        /// Approval Action Type - Save Default Approver
        /// </summary>
        SaveDefaultApprover = 5,

        /// <summary>
        /// Approval Action Type - Resend Notification
        /// </summary>
        ResendNotification = 6,

        /// <summary>
        /// Approval Action Type - No Decision
        /// </summary>
        NoDecision = 7,

        /// <summary>
        /// Approval Action Type - Selected
        /// </summary>
        Selected = 8,

        /// <summary>
        /// Approval Action Type - SelectWithDot
        /// </summary>
        SelectWithDot = 9,

        /// <summary>
        /// Approval Action Type - No
        /// </summary>
        No = 10,

        /// <summary>
        /// Approval Action Type - Yes
        /// </summary>
        Yes = 11,

        /// <summary>
        /// Approval Action Type - WillNotReturn
        /// </summary>
        WillNotReturn = 12,

        /// <summary>
        /// No action chosen yet for the row
        /// </summary>
        None = 0
    }

    /// <summary>
    /// ApprovalStatuses
    /// enumeration is common for common for view-submission, view-requisition, request more information, view history
    /// </summary>
    public enum ApprovalStatuses
    {
        /// <summary>
        /// Notified Status
        /// </summary>
        Notified = 1,

        /// <summary>
        /// Re-Notified Status
        /// </summary>
        Renotified = 2,

        /// <summary>
        /// Approved Status
        /// </summary>
        Approved = 3,

        /// <summary>
        /// Declined Status
        /// </summary>
        Declined = 4,

        /// <summary>
        /// Approval skipped
        /// </summary>
        Skipped = 5
    }

    /// <summary>
    /// EULAUserType
    /// </summary>
    public enum EULAUserType
    {
        /// <summary>
        /// Member user type.
        /// </summary>
        Member = 1,

        /// <summary>
        /// Manager user type.
        /// </summary>
        Manager = 2,

        /// <summary>
        /// Vendor user type.
        /// </summary>
        Vendor = 8
    }

    /// <summary>
    /// Agreement Misc Document Status
    /// </summary>
    public enum AgreementMiscDocumentStatusType
    {
        /// <summary>
        /// Saved
        /// </summary>
        SAVED = 1,

        /// <summary>
        /// Pending MSP Processing
        /// </summary>
        WAITING_FOR_MSP_PROCESSING = 2,

        /// <summary>
        /// Approved
        /// </summary>
        APPROVED = 3,

        /// <summary>
        /// Declined
        /// </summary>
        DECLINED = 4,

        /// <summary>
        /// Pending Approval
        /// </summary>
        PENDINGAPPROVAL = 5,

        /// <summary>
        /// Awaiting Ax Import.
        /// </summary>
        AWAITING_AX_IMPORT = 6,

        /// <summary>
        /// Fully Paid.
        /// </summary>
        FULLY_PAID = 7
    }

    /// <summary>
    /// ApprovalsInsertOrCheck
    /// </summary>
    public enum ApprovalsInsertOrCheck
    {
        /// <summary>
        /// Check
        /// </summary>
        Check = 1,

        /// <summary>
        /// Insert
        /// </summary>
        Insert = 2
    }

    /// <summary>
    /// Authentication Status
    /// </summary>
    public enum AuthenticationStatus
    {
        /// <summary>
        /// Unauthenticated
        /// </summary>
        unAuthenticated,

        /// <summary>
        /// Success
        /// </summary>
        Authenticated,

        /// <summary>
        /// Invalid Password
        /// </summary>
        InvalidPassword,

        /// <summary>
        /// Account Locked
        /// </summary>
        AccountLocked,

        /// <summary>
        /// Password Expired
        /// </summary>
        PasswordExpired,

        /// <summary>
        /// Account First Time Login
        /// </summary>
        FirstTimeLogin,

        /// <summary>
        /// Account Temprary Password Login
        /// </summary>
        TempPasswordlogin,

        /// <summary>
        /// Unconsolidated Account
        /// </summary>
        UnconsolidatedAccount,

        /// <summary>
        /// Auth0 Migration Failed
        /// </summary>
        Auth0MigrationFailure,

        /// <summary>
        /// User Profile Load Failed
        /// </summary>
        UserInfoLoadFailed,

        /// <summary>
        /// User Is InActive
        /// </summary>
        InActive,

        /// <summary>
        /// MFA Prompt
        /// </summary>
        MFAPrompt,

        /// <summary>
        /// MFA Enrollment Prompt
        /// </summary>
        MFAEnrollment,

        EnrollmentComplete,

        DeviceInVallid,

        ChallengedSuccess,

        RequiredSetup,

        Completed
    }

    /// <summary>
    /// BenefitClass
    /// </summary>
    public enum BenefitClass
    {
        /// <summary>
        /// No Benefit
        /// </summary>
        No_Benefits = 1,

        /// <summary>
        /// Full Medical
        /// </summary>
        Full_Medical = 2,

        /// <summary>
        /// Supplemental Medical
        /// </summary>
        Supplemental_Medical = 5,

        /// <summary>
        /// SNP
        /// </summary>
        SNP = 6,

        /// <summary>
        /// Benefits Employer Paid
        /// </summary>
        Benefits_Employer_Paid = 7,

        /// <summary>
        /// Full Medical No Waiting
        /// </summary>
        Full_Medical_No_Waiting = 8,

        /// <summary>
        /// Benefits 60 Employer Paid
        /// </summary>
        Benefits_60_Employer_Paid = 9,

        /// <summary>
        /// Flex Corp Benefits
        /// </summary>
        Flex_Corp_Benefits = 10,

        /// <summary>
        /// Benefit 0
        /// </summary>
        Benefit_0 = 11,

        /// <summary>
        /// Variable Hour
        /// </summary>
        Variable_Hour = 12,

        /// <summary>
        /// A-(0-10)
        /// </summary>
        A_0_10 = 13,

        /// <summary>
        /// B-(10-15)
        /// </summary>
        B10_15 = 14,

        /// <summary>
        /// C-(15-20)
        /// </summary>
        C15_20 = 15,

        /// <summary>
        /// D-(20-25)
        /// </summary>
        D20_25 = 16,

        /// <summary>
        /// E-(25-30)
        /// </summary>
        E25_30 = 17,

        /// <summary>
        /// F-(30-35)
        /// </summary>
        F30_35 = 18,

        /// <summary>
        /// G-(35-40)
        /// </summary>
        G35_40 = 19,

        /// <summary>
        /// H-(40-45)
        /// </summary>
        H40_45 = 20,

        /// <summary>
        /// I-(45-50)
        /// </summary>
        I45_50 = 21,

        /// <summary>
        /// J-(50-55)
        /// </summary>
        J50_55 = 22,

        /// <summary>
        /// K-(55-60)
        /// </summary>
        K55_60 = 23,

        /// <summary>
        /// L-(60-80)
        /// </summary>
        L60_80 = 24,

        /// <summary>
        /// M-(80) 
        /// </summary>
        M80 = 25,

        /// <summary>
        /// T-4
        /// </summary>
        T4 = 26,

        /// <summary>
        /// EEOR
        /// </summary>
        EEOR = 27
    }

    /// <summary>
    /// CandidateInterviewAction
    /// </summary>
    public enum CandidateInterviewAction
    {
        /// <summary>
        /// State value for GetData
        /// </summary>
        GetData = -1,

        /// <summary>
        /// State value for Send
        /// </summary>
        Send = 1,

        /// <summary>
        /// State value for Accept
        /// </summary>
        Accept = 2,

        /// <summary>
        /// State value for Complete
        /// </summary>
        Complete = 3,

        /// <summary>
        /// State value for New
        /// </summary>
        New = 4,

        /// <summary>
        /// State value for cancelOK
        /// </summary>
        CancelOK = 5,

        /// <summary>
        /// State value for Re-interview
        /// </summary>
        ReInterview = 6,

        /// <summary>
        /// State value for Reset
        /// </summary>
        Reset = 7
    }

    /// <summary>
    /// Control Type
    /// </summary>
    public enum ControlType
    {
        /// <summary>
        /// TextBox Id as per DB.
        /// </summary>
        TextBox = 1,

        /// <summary>
        /// RadioList Id as per DB.
        /// </summary>
        RadioList = 2,

        /// <summary>
        /// TextArea Id as per DB.
        /// </summary>
        TextArea = 3,

        /// <summary>
        /// Hidden Id as per DB.
        /// </summary>
        Hidden = 4,

        /// <summary>
        /// Phone Id as per DB.
        /// </summary>
        Phone = 5,

        /// <summary>
        /// Extension Id as per DB.
        /// </summary>
        Extension = 6,

        /// <summary>
        /// Upload Id as per DB.
        /// </summary>
        Upload = 7,

        /// <summary>
        /// CheckBox Id as per DB.
        /// </summary>
        CheckBox = 8,

        /// <summary>
        /// Caption Id as per DB.
        /// </summary>
        Caption = 9,

        /// <summary>
        /// DropDown Id as per DB.
        /// </summary>
        Dropdown = 10,

        /// <summary>
        /// DateTime Id as per DB.
        /// </summary>
        DateTime = 11,

        /// <summary>
        /// System Id as per DB.
        /// </summary>
        System = 12,

        /// <summary>
        /// Radio Id as per DB.
        /// </summary>
        Radio = 13,

        /// <summary>
        /// BusinessUnit Radio Id as per DB.
        /// </summary>
        BusinessUnit = 99,

        /// <summary>
        /// No control (no list open).
        /// </summary>
        None = 0
    }

    /// <summary>
    /// DetailNeedMoreInfoType
    /// View Requisition Page return types.
    /// </summary>
    public enum DetailNeedMoreInfoType
    {
        /// <summary>
        /// Detail Grid
        /// </summary>
        DetailGrid = 0,

        /// <summary>
        /// Entry Grid
        /// </summary>
        EntryGrid = 1,

        /// <summary>
        /// Note Grid
        /// </summary>
        NoteGrid = 2,

        /// <summary>
        /// Adjustment Track
        /// </summary>
        AdjustmentTrack = 3,

        /// <summary>
        /// TrackCodes
        /// </summary>
        TrackCodes = 4,

        /// <summary>
        /// Attachments
        /// </summary>
        Attachments = 5,

        /// <summary>
        /// AdditonalInfromation
        /// </summary>
        AdditonalInfromation = 6,

        /// <summary>
        /// Manged Project
        /// </summary>
        MangedProject = 7,

        /// <summary>
        /// Requirements.
        /// </summary>
        Requirements = 8,

        /// <summary>
        /// Competencies.
        /// </summary>
        Competencies = 9,

        /// <summary>
        /// WorkSchedule
        /// </summary>
        WorkSchedule = 10,

        /// <summary>
        /// WorkLocation
        /// </summary>
        WorkLocation = 11,

        /// <summary>
        /// Pricing.
        /// </summary>
        Pricing = 12,

        /// <summary>
        /// Managers
        /// </summary>
        Managers = 13,

        /// <summary>
        /// Custom Fields
        /// </summary>
        CustomFields = 14,

        /// <summary>
        /// Submittals
        /// </summary>
        Submittals = 15,                                                   

        /// <summary>
        /// Approval History
        /// </summary>
        ApprovalHistory = 16,

        /// <summary>
        /// ViewRequisitionNotes
        /// </summary>
        ViewRequisitionNotes = 17,

        /// <summary>
        /// ViewSubmission Notes
        /// </summary>
        ViewSubmissionNotes = 18,

        /// <summary>
        /// Requisition Summary
        /// </summary>
        RequisitionSummary = 19,

        /// <summary>
        /// LatestInterview
        /// </summary>
        LatestInterview = 20,

        /// <summary>
        /// InterviewHistory
        /// </summary>
        InterviewHistory = 21,

        /// <summary>
        /// SubmissionHistory
        /// </summary>
        SubmissionHistory = 22,

        /// <summary>
        /// EngagementDetails
        /// </summary>
        EngagementDetails = 23,

        /// <summary>
        /// ServiceProvider
        /// </summary>
        ServiceProvider = 24,

        /// <summary>
        /// DeclineInterview
        /// </summary>
        DeclineInterview = 25,

        /// <summary>
        /// ExtendOffer
        /// </summary>
        ExtendOffer = 26,

        /// <summary>
        /// RequestInterview
        /// </summary>
        RequestInterview = 27,

        /// <summary>
        /// RescindOffer
        /// </summary>
        RescindOffer = 28,

        /// <summary>
        /// ViewResume
        /// </summary>
        ViewResume = 29,

        /// <summary>
        /// ViewScore
        /// </summary>
        ViewScore = 30,

        /// <summary>
        /// RemoveFromComparison
        /// </summary>
        RemoveFromComparison = 31,

        /// <summary>
        /// Certifications
        /// </summary>
        Certifications = 32,

        /// <summary>
        /// Approve
        /// </summary>
        Approve = 33,

        /// <summary>
        /// Decline
        /// </summary>
        Decline = 34,

        /// <summary>
        /// AddNotes
        /// </summary>
        AddNotes = 35,

        /// <summary>
        /// AdjustmentDetails
        /// </summary>
        AdjustmentDetails = 36,

        /// <summary>
        /// AcceptInterviewPrefferedDate
        /// </summary>
        AcceptInterviewPrefferedDate = 37,

        /// <summary>
        /// CancelInterview
        /// </summary>
        CancelInterview = 38,

        /// <summary>
        /// CompleteInterview
        /// </summary>
        CompleteInterview = 39,

        /// <summary>
        /// Re-Interview
        /// </summary>
        ReinterView = 40,

        /// <summary>
        /// AcceptInterviewAlternateDate
        /// </summary>
        AcceptInterviewAlternateDate = 41,

        /// <summary>
        /// Spend Summary
        /// </summary>
        SpendSummary = 42,

        /// <summary>
        /// ChangeRequest
        /// </summary>
        ChangeRequest = 43,

        /// <summary>
        /// History
        /// </summary>
        History = 44,

        /// <summary>
        /// Milestones
        /// </summary>
        Milestones = 45,

        /// <summary>
        /// EngagementOwners
        /// </summary>
        EngagementOwners = 46,

        /// <summary>
        /// Workers
        /// </summary>
        Workers = 47,

        /// <summary>
        /// ServiceInvoice
        /// </summary>
        ServiceInvoice = 48,

        /// <summary>
        /// CancelEngagement
        /// </summary>
        CancelEngagement = 49,

        /// <summary>
        /// ModifyEngagement
        /// </summary>
        ModifyEngagement = 50,

        /// <summary>
        /// Line Items
        /// </summary>
        LineItems = 51,

        /// <summary>
        /// Edit
        /// </summary>
        Edit = 52,

        /// <summary>
        /// Remove
        /// </summary>
        Remove = 53,

        /// <summary>
        /// Copy
        /// </summary>
        Copy = 54,

        /// <summary>
        /// Security Question
        /// </summary>
        SecuirtyQuestion = 55,

        /// <summary>
        /// Security Password
        /// </summary>
        SecuirtyPassword = 56,

        /// <summary>
        /// Security MFA
        /// </summary>
        SecurityMFA = 57,

        /// <summary>
        /// Service Invoice Type Task
        /// </summary>
        ServiceInvoiceTypeTask = 58,

        /// <summary>
        /// Service Invoice Type Time
        /// </summary>
        ServiceInvoiceTypeTime = 59,

        /// <summary>
        /// Service Invoice Type Fixed
        /// </summary>
        ServiceInvoiceTypeFixed = 60,

        /// <summary>
        /// Service Invoice Materials
        /// </summary>
        ServiceInvoiceTypeMaterials = 61,

        /// <summary>
        /// Service Invoice Expense
        /// </summary>
        ServiceInvoiceTypeExpenses = 62,

        /// <summary>
        /// NeedMoreInformation
        /// </summary>
        NeedMoreInformation = 63,

        /// <summary>
        /// SubmissionS
        /// </summary>
        Submissions = 64,

        /// <summary>
        /// Address
        /// </summary>
        Address = 65,

        /// <summary>
        /// Employment
        /// </summary>
        Employment = 66,

        /// <summary>
        /// Rates
        /// </summary>
        Rates = 67,

        /// <summary>
        /// Adjustment History
        /// </summary>
        AdjustmentHistory = 68,

        /// <summary>
        /// Total Hour
        /// </summary>
        TotalHour = 69,

        /// <summary>
        /// SowTimesheet
        /// </summary>
        SowTimesheet = 70,

        /// <summary>
        /// CancelTimesheet
        /// </summary>
        CancelTimesheet = 71,

        /// <summary>
        /// Requisition Steps
        /// </summary>
        RequisitionSteps = 72
    }

    /// <summary>
    /// DocSection
    /// </summary>
    public enum DocSection
    {
        /// <summary>
        /// Enrollment Documents
        /// </summary>
        Enrollment_Documents = 1,

        /// <summary>
        /// Reference Documents
        /// </summary>
        Reference_Documents = 2,

        /// <summary>
        /// Benefits Documents
        /// </summary>
        Benefits_Documents = 3,

        /// <summary>
        /// Hidden Section
        /// </summary>
        Hidden_Section = 4,

        /// <summary>
        /// Supplemental Benefits
        /// </summary>
        Supplemental_Benefits = 5,

        /// <summary>
        /// Archive
        /// </summary>
        Archive = 6,

        /// <summary>
        /// Snp Vendor Documents
        /// </summary>
        SNP_Vendor_Documents = 7,

        /// <summary>
        /// Snp Worker Documents
        /// </summary>
        SNP_Worker_Documents = 8,

        /// <summary>
        /// Snp OnBoarding
        /// </summary>
        SNP_On_Boarding = 9,

        /// <summary>
        /// Snp OffBoarding
        /// </summary>
        SNP_Off_Boarding = 10,

        /// <summary>
        /// Supplier_Work_Order
        /// </summary>
        Supplier_Work_Order = 11,

        /// <summary>
        /// Customer Work Order
        /// </summary>
        Customer_Work_Order = 12,

        /// <summary>
        /// Compliance Document
        /// </summary>
        Compliance_Document = 13,

        /// <summary>
        /// Offer Letter
        /// </summary>
        Offer_Letter = 15,

        /// <summary>
        /// Snp Vendor Static Documents
        /// </summary>
        SNP_Vendor_Static_Documents = 16,

        /// <summary>
        /// Employee Screening
        /// </summary>
        Employee_Screening = 17,

        /// <summary>
        /// Statement Of Work
        /// </summary>
        Statement_Of_Work = 18,

        /// <summary>
        /// Diversity Certification
        /// </summary>
        DiversityCertifications = 19,


        /// <summary>
        /// SOW Worker Documents
        /// </summary>
        SOW_Worker_Documents = 20
    }

    /// <summary>
    /// DocuSignEvents
    /// </summary>
    public enum DocuSignEvents
    {
        /// <summary>
        /// CANCEL
        /// </summary>
        CANCEL = 0,

        /// <summary>
        /// DECLINE
        /// </summary>
        DECLINE = 1,

        /// <summary>
        /// EXCEPTION
        /// </summary>
        EXCEPTION = 2,

        /// <summary>
        /// TIMEOUT
        /// </summary>
        TIMEOUT = 3,

        /// <summary>
        /// TITLEEXPIRED
        /// </summary>
        TITLEEXPIRED = 4,
        
        /// <summary>
        /// ACCESSCODE
        /// </summary>
        ACCESSCODE = 5,

        /// <summary>
        /// IDCHECK
        /// </summary>
        IDCHECK = 6,

        /// <summary>
        /// SIGNCOMPLETE
        /// </summary>
        SIGNCOMPLETE = 7,

        /// <summary>
        /// VIEWCOMPLETE
        /// </summary>
        VIEWCOMPLETE = 8
    }
    
    /// <summary>
    /// DocumentStatusEnum
    /// </summary>
    public enum DocumentStatusEnum
    {
        /// <summary>
        /// Waved
        /// </summary>
        Waved = 3,

        /// <summary>
        /// Expired
        /// </summary>
        Expired = 4,

        /// <summary>
        /// Active
        /// </summary>
        Active = 5,

        /// <summary>
        /// Archived
        /// </summary>
        Archived = 6,

        /// <summary>
        /// Merged
        /// </summary>
        Merged = 7,

        /// <summary>
        /// Deleted
        /// </summary>
        Deleted = 8,

        /// <summary>
        /// Received
        /// </summary>
        Received = 9,

        /// <summary>
        /// Signed
        /// </summary>
        Signed = 10
    }

    /// <summary>
    /// DocumentTabEnum
    /// </summary>
    public enum DocumentTabEnum
    {
        /// <summary>
        /// Required Documents Tab
        /// </summary>
        RequiredDocumentsTab = 1,

        /// <summary>
        /// WorkOrders Tab
        /// </summary>
        WorkOrdersTab = 2,

        /// <summary>
        /// SOW Document Tab
        /// </summary>
        SOWDocumentTab = 3,

        /// <summary>
        /// MiscellaneousDocuments Tab
        /// </summary>
        MiscellaneousDocumentsTab = 4,

        /// <summary>
        /// Change Requests
        /// </summary>
        ChangeRequestsTab = 5
    }

    /// <summary>
    /// DocumentTypesEnum
    /// </summary>
    public enum DocumentTypesEnum
    {
        /// <summary>
        /// Pending Document.
        /// </summary>
        PendingDocument = 1,

        /// <summary>
        /// CounterSignature Document.
        /// </summary>
        CounterSignatureDocument = 2,

        /// <summary>
        /// Completed Document.
        /// </summary>
        CompletedDocument = 3
    }

    /// <summary>
    /// EVerifyListType
    /// </summary>
    public enum EVerifyListType
    {
        /// <summary>
        /// ListA control.
        /// </summary>
        ListA = 1,

        /// <summary>
        /// ListB Control.
        /// </summary>
        ListB = 2,

        /// <summary>
        /// ListC Control.
        /// </summary>
        ListC = 3
    }

    /// <summary>
    /// Document Attachment Flow implementation
    /// </summary>
    public enum AttachmentAction
    {
        /// <summary>
        /// Action for GetAll method in Dashlate Page.
        /// </summary>
        All = 1,

        /// <summary>
        /// Action for dashlate Assigned.
        /// </summary>
        Assigned = 2,

        /// <summary>
        /// Action for Dashlate UnAssigned
        /// </summary>
        Unassigned = 3,

        /// <summary>
        /// Action for DocumentAssigned All.
        /// </summary>
        AssignedAll = 4,

        /// <summary>
        /// Action for Document Unassigned All.
        /// </summary>
        UnAssignedAll = 5
    }
}
