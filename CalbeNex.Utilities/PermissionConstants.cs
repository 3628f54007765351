/*
 * Holds the vendor-management permission keys as public string constants, grouped into view keys,
 * per-area write keys, and keys whose action segment starts with hide, restrict or
 * limitedviewonly. Every key starts with the same prefix, followed by an area segment, sometimes a
 * sub-area segment, and then an action segment. The class has no methods or state. Being const,
 * each value is fixed at compile time and copied into any assembly that uses it, so a changed key
 * takes effect there only after that assembly is rebuilt.
 */
namespace CalbeNex.Utilities
{
    /// <summary>
    /// Static, so it cannot be instantiated; because its members are const rather than static
    /// readonly, they can also be used as attribute arguments and switch case labels.
    /// </summary>
    public static class PermissionConstants
    {
        /// <summary>
        /// Each key is "evvalor.com/vms/" followed by the area and then the action. Area names are
        /// not uniform: engagement write keys use "engagement" but this view key uses
        /// "engagements".
        /// </summary>
        public const string EngagementsView = "evvalor.com/vms/engagements/view";
        /// <summary>
        /// View keys end in /view right after the area; an edit key for the same area differs only
        /// in that last segment, e.g. expenses/view and expenses/edit.
        /// </summary>
        public const string ExpensesView = "evvalor.com/vms/expenses/view";
        public const string ExpensesEdit = "evvalor.com/vms/expenses/edit";
        public const string InvoicesView = "evvalor.com/vms/invoices/view";
        public const string ManagedProjectsView = "evvalor.com/vms/managedprojects/view";
        public const string ProjectsView = "evvalor.com/vms/projects/view";
        /// <summary>
        /// Project keys are not all at one depth: change-status and amendment sit directly under
        /// projects, while refresh, resource review and update sit under projects/details. Across
        /// this class, a key has either two or three segments after the shared prefix, so code that
        /// splits keys on slashes must handle both lengths.
        /// </summary>
        public const string ProjectsManageChangeStatus = "evvalor.com/vms/projects/changestatus";
        public const string ProjectsManageAmendment = "evvalor.com/vms/projects/createamendment";
        public const string ProjectsManageRefresh = "evvalor.com/vms/projects/details/refresh";
        public const string ProjectsManageResourceReview = "evvalor.com/vms/projects/details/resourcereview";
        public const string ProjectsManageUpdate = "evvalor.com/vms/projects/details/update";
        public const string ProjectsManageApprovals = "evvalor.com/vms/projects/manageapprovals";
        public const string ProjectsManageAttachment = "evvalor.com/vms/projects/manageattachment";
        public const string ProjectsManageProjectNotes = "evvalor.com/vms/projects/manageprojectnotes";
        public const string ProjectsManageProjectOwner = "evvalor.com/vms/projects/manageprojectowner";
        public const string ProjectsManageProvisioning = "evvalor.com/vms/projects/manageprovisioning";
        public const string ProjectsManageSchedule = "evvalor.com/vms/projects/manageschedule";
        public const string ProjectsManageTrackCode = "evvalor.com/vms/projects/managetrackcode";
        public const string ProjectsManageSaveResourceRecruitment = "evvalor.com/vms/projects/saveresourcerecruitment";
        public const string ProjectsManageSignSupplierWorkOrder = "evvalor.com/vms/projects/signsupplierworkorder";
        /// <summary>
        /// The requisition view keys use the area names sowrequisitions and staffaugrequisitions,
        /// which the write and limited-view keys below reuse as their area segment.
        /// </summary>
        public const string ServiceInvoicesView = "evvalor.com/vms/serviceinvoices/view";
        public const string SOWRequisitionsView = "evvalor.com/vms/sowrequisitions/view";
        public const string StaffAugRequisitionsView = "evvalor.com/vms/staffaugrequisitions/view";
        /// <summary>
        /// Timesheet keys cover viewing, editing and approval; the only other timesheet keys are
        /// the two hide keys near the end of the class.
        /// </summary>
        public const string TimesheetsView = "evvalor.com/vms/timesheets/view";
        public const string TimesheetsEdit = "evvalor.com/vms/timesheets/edit";
        public const string TimesheetsManageApproval = "evvalor.com/vms/timesheets/manageapproval";
        /// <summary>
        /// RFP has its own area segment, rfp, separate from the SOW requisition area, which holds
        /// the key for creating an RFP (createrfp).
        /// </summary>
        public const string RFPView = "evvalor.com/vms/rfp/view";

        //SA Write
        public const string SAReqCreate = "evvalor.com/vms/staffaugrequisitions/createrequisition";
        /// <summary>
        /// Staff-augmentation write keys mix depths: status and notification keys sit directly
        /// under the area, owner, attachment, resume, competency and certification keys sit under
        /// details/, and distribution sits under distribution/. A value's last segment need not
        /// match the constant name, e.g. SAReqManageCertification ends in managecertifications.
        /// </summary>
        public const string SAReqChangeStatus = "evvalor.com/vms/staffaugrequisitions/changestatus";
        public const string SAReqResendNotofication = "evvalor.com/vms/staffaugrequisitions/resendnotification";
        public const string SAReqManageReqOwner = "evvalor.com/vms/staffaugrequisitions/details/managereqowner";
        public const string SAReqManageAttachments = "evvalor.com/vms/staffaugrequisitions/details/manageattachments";
        public const string SAReqManageResume = "evvalor.com/vms/staffaugrequisitions/details/manageresume";
        public const string SAReqManageCompetencies = "evvalor.com/vms/staffaugrequisitions/details/managecompetencies";
        public const string SAReqManageCertification = "evvalor.com/vms/staffaugrequisitions/details/managecertifications";
        public const string SAReqManageCandidate = "evvalor.com/vms/staffaugrequisitions/managecandidate";
        public const string SAReqManageDistribution = "evvalor.com/vms/staffaugrequisitions/distribution/managedistribution";

        //SOW Write
        public const string SOWReqCreate = "evvalor.com/vms/sowrequisitions/createrequisition";
        /// <summary>
        /// SOW write keys put some actions under a sub-area named after the object (trackcode/,
        /// serviceprovider/, workers/, milestone/, questionnaire/, attachment/), while the owner
        /// key sits directly under the area, unlike its staff-augmentation counterpart under
        /// details/.
        /// </summary>
        public const string SOWReqChangeStatus = "evvalor.com/vms/sowrequisitions/changestatus";
        public const string SOWReqResendNotification = "evvalor.com/vms/sowrequisitions/resendnotification";
        public const string SOWReqManageReqOwner = "evvalor.com/vms/sowrequisitions/managereqowner";
        public const string SOWReqManageTrackCode = "evvalor.com/vms/sowrequisitions/trackcode/managetrackcode";
        public const string SOWReqManageServiceProvider = "evvalor.com/vms/sowrequisitions/serviceprovider/manageserviceprovider";
        public const string SOWReqCreateRFP = "evvalor.com/vms/sowrequisitions/createrfp";
        public const string SOWReqManageWorker = "evvalor.com/vms/sowrequisitions/workers/manageworker";
        public const string SOWReqManageMilestone = "evvalor.com/vms/sowrequisitions/milestone/managemilestone";
        public const string SOWReqManageQuestionnaire = "evvalor.com/vms/sowrequisitions/questionnaire/managequestionnaire";
        public const string SOWReqManageAttachment = "evvalor.com/vms/sowrequisitions/attachment/manageattachment";

        //RFP Write
        public const string RFPChangeStatus = "evvalor.com/vms/rfp/changestatus";
        /// <summary>
        /// All RFP keys sit directly under rfp/, with no sub-area segment.
        /// </summary>
        public const string RFPManageAttachment = "evvalor.com/vms/rfp/manageattachment";
        public const string RFPManageMilestone = "evvalor.com/vms/rfp/managemilestone";
        public const string RFPManageWorker = "evvalor.com/vms/rfp/manageworker";
        public const string RFPManageServiceProvider = "evvalor.com/vms/rfp/manageserviceprovider";
        public const string RFPAddActivity = "evvalor.com/vms/rfp/addactivity";
        public const string RFPSaveDetails = "evvalor.com/vms/rfp/savedetails";

        /// <summary>
        /// These two staff-augmentation keys sit directly under the area and outside the grouped
        /// write block above, so a search limited to that block misses them.
        /// </summary>
        public const string SAReqManageInterviews = "evvalor.com/vms/staffaugrequisitions/manageinterviews";
        public const string SAReqExtendOffer = "evvalor.com/vms/staffaugrequisitions/extendoffer";

        /// <summary>
        /// Both requisition areas use the same action segment, managereqtemplate, so only the area
        /// segment tells these two keys apart.
        /// </summary>
        public const string SAReqManageReqTemplate = "evvalor.com/vms/staffaugrequisitions/managereqtemplate";
        public const string SOWReqManageReqTemplate = "evvalor.com/vms/sowrequisitions/managereqtemplate";

        public const string SOWReqManageClientCompliance = "evvalor.com/vms/sowrequisitions/manageclientcompliance";

        /// <summary>
        /// Service-invoice write keys; the veto key's action segment is allowvetoline, which
        /// contains a word its constant name does not.
        /// </summary>
        public const string ServiceInvoicesManageApproval = "evvalor.com/vms/serviceinvoices/manageapproval";
        public const string ServiceInvoiceVetoLine = "evvalor.com/vms/serviceinvoices/allowvetoline";
        public const string ServiceInvoiceManageTrackcode = "evvalor.com/vms/serviceinvoices/managetrackcode";

        /// <summary>
        /// Engagement write keys use the singular area engagement, and only the save key sits under
        /// details/. The owner key's value ends in the plural managereqowners.
        /// </summary>
        public const string EngManageServiceProviderContact = "evvalor.com/vms/engagement/manageserviceprovidercontact";
        public const string EngagementSave = "evvalor.com/vms/engagement/details/save";
        public const string EngagementReview = "evvalor.com/vms/engagement/review";
        public const string EngChangeRequest = "evvalor.com/vms/engagement/changerequest";
        public const string EngChangeStatus = "evvalor.com/vms/engagement/changestatus";
        public const string EngMangeReqOwner = "evvalor.com/vms/engagement/managereqowners";
        public const string EngManageMilestone = "evvalor.com/vms/engagement/managemilestone";
        public const string EngManageApproval = "evvalor.com/vms/engagement/manageapproval";
        public const string EngManageTrackCode = "evvalor.com/vms/engagement/managetrackcode";
        public const string EngManageAttachment = "evvalor.com/vms/engagement/manageattachment";
        public const string EngManageProvisioning = "evvalor.com/vms/engagement/manageprovisioning";
        public const string EngManageServiceInvoice = "evvalor.com/vms/engagement/manageserviceinvoice";
        //Limiteview
        public const string LimitedViewEngagementViewOnly = "evvalor.com/vms/engagement/limitedviewonly";
        /// <summary>
        /// Limited-view engagement keys share the engagement area with the write keys above, so a
        /// test on the area segment alone cannot tell them apart. Only the action segment, which
        /// starts with hide, restrict or limitedviewonly, marks them.
        /// </summary>
        public const string LimitedViewEngagementHideWorkerRates = "evvalor.com/vms/engagement/hideworkerrates";
        public const string LimitedViewEngagementHideWorkerName = "evvalor.com/vms/engagement/hideworkernames";
        public const string LimitedViewEngagementHideCancelEngagement = "evvalor.com/vms/engagement/hidecancelengagement";
        public const string LimitedViewEngagementHideCloseEngagement = "evvalor.com/vms/engagement/hidecloseengagement";
        public const string LimitedViewEngagementHideChangeRequest = "evvalor.com/vms/engagement/hidecreatechangerequest";
        public const string LimitedViewEngagementRestrictAttachment = "evvalor.com/vms/engagement/restrictattachment";
        public const string LimitedViewEngagementRestrictMilestone = "evvalor.com/vms/engagement/restrictmilestone";
        public const string LimitedViewEngagementRestrictAddMilestone = "evvalor.com/vms/engagement/restrictaddmilestone";
        public const string LimitedViewEngagementRestrictMileStoneLineItem = "evvalor.com/vms/engagement/restrictaddmilestoneline";
        public const string LimitedViewEngagementRestrictTrackCodes = "evvalor.com/vms/engagement/restricttrackcodes";
        public const string LimitedViewEngagementRestrictWorker = "evvalor.com/vms/engagement/restrictworkers";
        public const string LimitedViewEngagementRestrictServiceInvoice = "evvalor.com/vms/engagement/restrictserviceinvoice";

        /// <summary>
        /// Project limited-view keys use the same projects area as the project write keys.
        /// </summary>
        public const string LimitedViewProjectViewOnly = "evvalor.com/vms/projects/limitedviewonly";
        public const string LimitedViewProjectHideResourceName = "evvalor.com/vms/projects/hideresourcename";
        public const string LimitedViewProjectHideResourceRates = "evvalor.com/vms/projects/hideresourcerates";
        public const string LimitedViewProjectRestrictTrackCodes = "evvalor.com/vms/projects/restricttrackcodes";

        /// <summary>
        /// Every SOW limited-view key begins its action with restrict except the view-only key,
        /// which closes the group.
        /// </summary>
        public const string LimitedViewSOWReqRestrictCreateReq = "evvalor.com/vms/sowrequisitions/restrictcreaterequisition";
        public const string LimitedViewSOWReqRestrictCancelReq = "evvalor.com/vms/sowrequisitions/restrictcancelrequisition";
        public const string LimitedViewSOWReqRestrictCloseReq = "evvalor.com/vms/sowrequisitions/restrictcloserequisition";
        public const string LimitedViewSOWReqRestrictAttachment = "evvalor.com/vms/sowrequisitions/restrictattachment";
        public const string LimitedViewSOWReqRestrictCompliance = "evvalor.com/vms/sowrequisitions/restrictcompliance";
        public const string LimitedViewSOWReqRestrictMilestone = "evvalor.com/vms/sowrequisitions/restrictmilestone";
        public const string LimitedViewSOWReqRestrictAddMilestone = "evvalor.com/vms/sowrequisitions/restrictaddmilestone";
        public const string LimitedViewSOWReqRestrictAddMilestoneLineItem = "evvalor.com/vms/sowrequisitions/restrictaddmilestoneline";
        public const string LimitedViewSOWReqRestrictServiceProvider = "evvalor.com/vms/sowrequisitions/restrictserviceprovider";
        public const string LimitedViewSOWReqRestrictWorkers = "evvalor.com/vms/sowrequisitions/restrictworkers";
        public const string LimitedViewSOWReqViewOnly = "evvalor.com/vms/sowrequisitions/limitedviewonly";

        /// <summary>
        /// Staff-augmentation limited-view keys mirror the SOW set for create, cancel and close,
        /// then add candidate, interview, offer and decline-candidate restrictions; here the
        /// view-only key is not last.
        /// </summary>
        public const string LimitedViewSAReqRestrictCreateReq = "evvalor.com/vms/staffaugrequisitions/restrictcreaterequisition";
        public const string LimitedViewSAReqRestrictCancelReq = "evvalor.com/vms/staffaugrequisitions/restrictcancelrequisition";
        public const string LimitedViewSAReqRestrictCloseReq = "evvalor.com/vms/staffaugrequisitions/restricloserequisition";
        public const string LimitedViewSAReqRestrictCandidateAccess = "evvalor.com/vms/staffaugrequisitions/restrictcandidateaccess";
        public const string LimitedViewSAReqRestrictInterview = "evvalor.com/vms/staffaugrequisitions/restrictinterviewsaccess";
        public const string LimitedViewSAReqRestrictOffer = "evvalor.com/vms/staffaugrequisitions/restrictoffersaccess";
        public const string LimitedViewSAReqViewOnly = "evvalor.com/vms/staffaugrequisitions/limitedviewonly";
        public const string LimitedViewSAReqRestrictDeclineCandidate = "evvalor.com/vms/staffaugrequisitions/restrictdeclinecandidate";

        /// <summary>
        /// Timesheet and project keys share the hideresourcename and hideresourcerates action
        /// segments, so only the area tells them apart.
        /// </summary>
        public const string LimitedViewTimesheetHideResourceName = "evvalor.com/vms/timesheets/hideresourcename";
        public const string LimitedViewTimesheetHideResourceRates = "evvalor.com/vms/timesheets/hideresourcerates";

        public const string LimitedViewRFPViewOnly = "evvalor.com/vms/rfp/limiteviewonly";
        /// <summary>
        /// RFP limited-view keys sit under rfp/, like the RFP write keys.
        /// </summary>
        public const string LimitedViewRFPRestrictActivity = "evvalor.com/vms/rfp/restrictactivitystreamaccess";
        public const string LimitedViewRFPRestrictAwardRFP = "evvalor.com/vms/rfp/restrictawardrfp";

        /// <summary>
        /// Expenses has a single limited-view key, alongside its view and edit keys near the top.
        /// </summary>
        public const string LimitedViewExpenseViewOnly = "evvalor.com/vms/expenses/limitedviewonly";
    }
}
