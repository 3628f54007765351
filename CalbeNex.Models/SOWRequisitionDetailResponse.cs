using System;


namespace CalbeNex.Models
{
    /// <summary>
    /// Detail response for a SOW Requisition
    /// </summary>
    public class SOWRequisitionDetailResponse : ResponseBase
    {
        /// <summary>
        /// The model starts as an empty instance rather than null, so callers can read
        /// SOWRequisitionModel before any data is filled in.
        /// </summary>
        public SOWRequisitionDetailResponse()
        {
            SOWRequisitionModel = new SOWRequisitionModel();
        }

        /// <summary>
        /// Gets or sets SOW Requisition model
        /// </summary>
        public SOWRequisitionModel SOWRequisitionModel { get; set; }
    }

    /// <summary>
    /// Vendor counterpart of SOWRequisitionDetailResponse, with the same shape. It also starts with
    /// an empty model rather than null.
    /// </summary>
    public class VendorSOWRequisitionDetailResponse : ResponseBase
    {
        public VendorSOWRequisitionDetailResponse()
        {
            SOWRequisitionModel = new SOWRequisitionModel();
        }

        /// <summary>
        /// Gets or sets SOW Requisition model
        /// </summary>
        public SOWRequisitionModel SOWRequisitionModel { get; set; }
    }


    /// <summary>
    /// Steps response. The constructor creates the progress bar and the validation messages, but
    /// not SOWRequisitionHistoryInfo.
    /// </summary>
    public class SOWRequisitionStepsResponse : ResponseBase
    {
        public SOWRequisitionStepsResponse()
        {
            // Created up front so that every flag reads false and every id reads zero until the
            // response fills them in.
            SOWRequisitionProgressBar = new SOWRequisitionProgressBar();
            ValidationMessage = new ValidationMessage();
        }

        public SOWRequisitionProgressBar SOWRequisitionProgressBar { get; set; }

        /// <summary>
        /// The constructor does not create this, so it stays null unless it is assigned or filled
        /// from the response. Check it before reading its flags.
        /// </summary>
        public SOWRequisitionHistory SOWRequisitionHistoryInfo { get; set; }


        /// <summary>
        /// Groups the informational banners shown with the steps, each as a display flag paired
        /// with its text.
        /// </summary>
        public ValidationMessage ValidationMessage { get; set; }

    }

    /// <summary>
    /// Model class for SOW Requisition progress bar.
    /// </summary>
    public class SOWRequisitionProgressBar
    {
        /// <summary>
        /// Gets or sets whether the progress bar should be visible or not.
        /// </summary>
        public bool ProgressBarVisible { get; set; }

        /// <summary>
        /// Get or sets whether the track code is allowed or not.
        /// </summary>
        public bool AllowTrackCode { get; set; }

        /// <summary>
        /// Gets or sets flag if track code is required for this requisition or not.
        /// </summary>
        public bool IsRequireSOWRequisitionTrackCodeChecked { get; set; }

        /// <summary>
        /// Get or sets whether the questionnaire is allowed or not.
        /// </summary>
        public bool AllowQuestionnaire { get; set; }

        /// <summary>
        /// Get or sets whether the service provider is assigned or not.
        /// </summary>
        public bool ServiceProviderAssigned { get; set; }

        /// <summary>
        /// Get or sets whether the SOW attachment is uploaded or not.
        /// </summary>
        public bool SOWAttachmentUploaded { get; set; }

        /// <summary>
        /// Get or sets whether the requisition has a financial track code or not.
        /// </summary>
        public bool HasFinancialTrackCode { get; set; }

        /// <summary>
        /// Get or sets whether the questionnaire is submitted or not.
        /// </summary>
        public bool QuestionnaireSubmitted { get; set; }

        /// <summary>
        /// Gets or sets whether requisition is submitted or not.
        /// </summary>
        public bool IsRequisitionSubmitted { get; set; }

        /// <summary>
        /// Gets or sets whether business information is submitted or not.
        /// </summary>
        public bool BusinessInfoSubmitted { get; set; }

        /// <summary>
        /// Gets or sets whether service provider questionnaire is submitted or not.
        /// </summary>
        public bool SPQuestionnaireSubmitted { get; set; }

        /// <summary>
        /// Gets or sets whether service provider document is submitted or not.
        /// </summary>
        public bool SPDocumentSubmitted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is compliance applied or not.
        /// </summary>
        public bool IsComplianceApplied { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is compliance started or not.
        /// </summary>
        public bool IsComplianceStarted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is evaluation completed or not.
        /// </summary>
        public bool IsEvaluationCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether workers will be created at a requisition or not.
        /// </summary>
        public bool RequireWorkersAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can edit workers at requisition or not.
        /// </summary>
        public bool ManagersCanEditWorkersAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether milestone will be created at requisition or not.
        /// </summary>
        public bool RequireMilestonesAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can edit milestones or not.
        /// </summary>
        public bool ManagersCanEditMilestonesAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether worker is identified at requisition or not.
        /// </summary>
        public bool WorkersIdentified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether milestones completed at requisition or not.
        /// </summary>
        public bool MilestonesCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is attachment required for requisition or not.
        /// </summary>
        public bool RequireAttachmentforRequisitions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can edit workers or not.
        /// </summary>
        public bool ServiceProvidersCanEditWorkersAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can edit milestones or not.
        /// </summary>
        public bool ServiceProvidersCanEditMilestonesAtRequisition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can view requisition/attachments or not.
        /// </summary>
        public bool ServiceProvidersCanAccessRequisitionsAndAttachments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is parallel approval and compliance is required or not.
        /// </summary>
        public bool ParallelApprovalAndCompliance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether not compliant requisition is view by service provider or not.
        /// </summary>
        public bool NoneCompliantRequisitionViewByServiceProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether submit button is visible or not.
        /// </summary>
        public bool SubmitButtonVisible { get; set; }

        /// <summary>
        /// Gets or sets requisition status Id.
        /// </summary>
        public int ReqStatusID { get; set; }

        /// <summary>
        /// Gets or sets requisition type Id.
        /// </summary>
        public int RequisitionTypeID { get; set; }

        /// <summary>
        /// Gets or sets SOW document template id.
        /// </summary>
        public int? SOWDocumentTemplateId { get; set; }

        /// <summary>
        /// Gets or sets SOW requisition menu tabs.
        /// </summary>
        public string SOWReqMenuTabs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pre-approval step is visible or not.
        /// </summary>
        public bool IsPreApprovalStepVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether pre-approval step is complete or not.
        /// </summary>
        public bool IsPreApprovalStepComplete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether approval step is visible or not.
        /// </summary>
        public bool IsApprovalStepVisible { get; set; }



        /// <summary>
        /// Gets or sets a value indicating whether redline step is completed or not
        /// </summary>
        public bool IsRedlineCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the logged in user is procurement contact or not.
        /// </summary>
        public bool IsLoggedInUserProcurementContact { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the previous status is pre-approval decline or not.
        /// </summary>
        public bool IsPreviousStatusIsPreApprovalOrPreApprovalDecline { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether worker and milestone access is given for SOW requisition type or not.
        /// </summary>
        public bool SOWReqAccessToWorker { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether can service provider view the milestones or not.
        /// </summary>
        public bool ServiceProviderCanViewMilestone { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the worker related information is completed or not.
        /// </summary>
        public bool IsWorkerCompleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can view the milestones or not.
        /// </summary>
        public bool ManagerCanViewMilestone { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the logged in user is signer contact or not.
        /// </summary>
        public bool IsServiceProviderSignerContact { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether can manager view the workers or not.
        /// </summary>
        public bool ManagerCanViewWorker { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether can service provider view the workers or not.
        /// </summary>
        public bool ServiceProviderCanViewWorker { get; set; }



        /// <summary>
        /// Gets or sets a value indicating whether is scope of work required or no.
        /// </summary>
        public bool RequireScopeOfWork { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can access Scope of work or not.
        /// </summary>
        public bool ManagerCanAccessScope { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can edit the scope of work or not.
        /// </summary>
        public bool ManagerCanEditScopeOfWork { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can access scope of work or not.
        /// </summary>
        public bool ServiceProviderCanAccessScope { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can edit scope of work or not.
        /// </summary>
        public bool ServiceProviderCanEditScopeOfWork { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether scope of work bubble should be visible or not.
        /// </summary>
        public bool DisplayScopeOfWorkBubble { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether scope of work step is completed or not.
        /// </summary>
        public bool ScopeofWorkCompleted { get; set; }




        /// <summary>
        /// Gets or sets a value indicating whether supplemental caluses step should be enabled or not.
        /// </summary>
        public bool EnableSupplementalClausesStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can access supplemental clauses step or not.
        /// </summary>
        public bool ManagerCanAccessSupplementalClauses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether manager can edit supplemental clauses step or not.
        /// </summary>
        public bool ManagerCanEditSupplementalClauses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can access supplemental clauses step or not.
        /// </summary>
        public bool ServiceProviderCanAccessSupplementalClauses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service provider can edit supplemental clauses step or not.
        /// </summary>
        public bool ServiceProviderCanEditSupplementalClauses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether supplemental cluases step bubble should be visible or not.
        /// </summary>
        public bool DisplaySupplementalClausesBubble { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether supplemental cluases step completed or not.
        /// </summary>
        public bool SupplementalClausesCompleted { get; set; }

    }

    /// <summary>
    /// Model class for SOW Requisition History.
    /// </summary>
    public class SOWRequisitionHistory
    {
        /// <summary>
        /// Gets or sets a value indicating whether user has milestone access or not.
        /// </summary>
        public bool IsMileStoneHistoryAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user has worker access or not.
        /// </summary>
        public bool IsServiceProviderWorkerHistoryAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user has scope of work access or not
        /// </summary>
        public bool IsScopeofWorkHistoryAccess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user has supplemental clauses or not
        /// </summary>
        public bool IsSupplementalClausesHistoryAccess { get; set; }

    }

    /// <summary>
    /// Asks for last-updated information for one tab of a requisition, chosen by TabID within the
    /// requisition type.
    /// </summary>
    public class SOWRequisitionHistoryInfoRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets requisition id
        /// </summary>
        public int ReqID { get; set; }

        /// <summary>
        /// Gets or sets requisition type id
        /// </summary>
        public int ReqTypeID { get; set; }

        /// <summary>
        /// Gets or sets tab id
        /// </summary>
        public int TabID { get; set; }

    }

    /// <summary>
    /// UpdatedOn is the raw value. UpdatedOnFormatted is the same moment already formatted for the
    /// user's culture, so show the formatted one rather than reformatting the raw value.
    /// </summary>
    public class SOWRequisitionHistoryInfoResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets as Updated User
        /// </summary>
        public string UpdatedBy { get; set; }

        /// <summary>
        /// Gets or sets updated date
        /// </summary>
        public DateTime UpdatedOn { get; set; }

        /// <summary>
        /// Gets or sets updated date as a string value formatted as per culture
        /// </summary>
        public string UpdatedOnFormatted { get; set; }
    }

    /// <summary>
    /// Each message pairs a display flag with its text. Check the flag before showing the text,
    /// because the text may be set even when the flag is false.
    /// </summary>
    public class ValidationMessage
    {

        /// <summary>
        /// Whether the DocuSign information message should be shown.
        /// </summary>
        public bool IsDocuSignInfoMessageDisplay { get; set; }

        public string DocuSignInfoMessageText { get; set; }

        public string RequisitionRequiredSignatureMessageText { get; set; }

        /// <summary>
        /// Whether the required-signature message should be shown.
        /// </summary>
        public bool IsRequisitionRequiredSignatureMessageDisplay { get; set; }

        /// <summary>
        /// Whether the redline information message should be shown; "Readline" is the spelling used
        /// in these property names.
        /// </summary>
        public bool IsReadlineInfoMessageDisplay { get; set; }

        public string ReadlineInfoMessageText { get; set; }
    }
}
