namespace CalbeNex.Common
{
    /// <summary>
    /// Class contains the menu constant
    /// </summary>
    public class LeftMenuConstant
    {
        /// <summary>
        /// messagecenter
        /// </summary>

        public const string MESSAGECENTER = "Message Center";

        /// <summary>
        /// notifications
        /// </summary>
        public const string NOTIFICATIONS = "Notifications";

        /// <summary>
        /// EmailSupress notifications
        /// </summary>
        public const string EMAILSUPRESS = "EmailSupress";

        /// <summary>
        /// dashboard
        /// </summary>
        public const string DASHBOARD = "Dashboard";

        /// <summary>
        /// enrollment
        /// </summary>
        public const string ENROLLMENT = "enrollment";

        /// <summary>
        /// sainterview
        /// </summary>
        public const string SA_INTERVIEW = "sainterview";

        /// <summary>
        /// submissionsapproval
        /// </summary>
        public const string SUBMISSIONS_APPROVAL = "submissionsapproval";

        /// <summary>
        /// saapprovallist
        /// </summary>
        public const string SA_APPROVAL_LIST = "saapprovallist";

        /// <summary>
        /// sowapprovallist
        /// </summary>
        public const string SOW_APPROVAL_LIST = "sowapprovallist";

        /// <summary>
        /// viewopenrequisition
        /// </summary>
        public const string VIEW_OPEN_REQUISITION = "viewopenrequisition";

        /// <summary>
        /// sowrequisitions
        /// </summary>
        public const string SOW_REQUISITIONS = "sowrequisitions";

        /// <summary>
        /// requestforproposal
        /// </summary>
        public const string RFP = "requestforproposal";

        /// <summary>
        /// viewengagement
        /// </summary>
        public const string VIEW_ENGAGEMENT = "viewengagement";

        /// <summary>
        /// approveengagement
        /// </summary>
        public const string APPROVE_ENGAGEMENT = "approveengagement";  

        /// <summary>
        /// createtimesheet
        /// </summary>
        public const string CREATE_TIMESHEET = "createtimesheet";      

        /// <summary>
        /// viewtimesheet
        /// </summary>
        public const string VIEW_TIMESHEET = "viewtimesheet";

        /// <summary>
        /// approvetimesheet
        /// </summary>
        public const string APPROVE_TIMESHEET = "approvetimesheet";

        /// <summary>
        /// createexpense
        /// </summary>
        public const string CREATE_EXPENSE = "createexpense";

        /// <summary>
        /// viewexpense
        /// </summary>
        public const string VIEW_EXPENSE = "viewexpense";

        /// <summary>
        /// approveexpense
        /// </summary>
        public const string APPROVE_EXPENSE = "approveexpense";

        /// <summary>
        /// viewprojects
        /// </summary>
        public const string VIEW_PROJECT = "viewprojects";

        /// <summary>
        /// approveprojects
        /// </summary>
        public const string APPROVE_PROJECT = "approveprojects";

        /// <summary>
        /// approveadjustments
        /// </summary>
        public const string APPROVE_ADJUSTMENTS = "approveadjustments";

        /// <summary>
        /// viewinvoices
        /// </summary>
        public const string VIEW_INVOICES = "viewinvoices";

        /// <summary>
        /// approveinvoices
        /// </summary>
        public const string APPROVE_INVOICES = "approveinvoices";
    
        /// <summary>
        /// viewserviceinvoices
        /// </summary>
        public const string VIEW_SERVICE_INVOICES = "viewserviceinvoices";

        /// <summary>
        /// approveserviceinvoices
        /// </summary>
        public const string APPROVE_SERVICE_INVOICES = "approveserviceinvoices";

        /// <summary>
        /// approvemiscdocs
        /// </summary>
        public const string APPROVE_MISC_DOCS = "approvemiscdocs"; 

        /// <summary>
        /// approve rebate misc invoioce flow
        /// </summary>
        public const string APPROVE_REBATE_MISC_DOCS = "approverebatemiscdocs";      

        /// <summary>
        /// supplierpayhistory
        /// </summary>
        public const string SUPPLIER_PAYMENT_HISTORY = "supplierpayhistory";

        /// <summary>
        /// resourcepayhistory
        /// </summary>
        public const string RESOURCE_PAYMENT_HISTORY = "resourcepayhistory";

        /// <summary>
        /// provisioningequipmentacknowledgement
        /// </summary>
        public const string EQUIPMENT_ACKNOWLEDGMENT = "provisioningequipmentacknowledgement";

        /// <summary>
        /// workorders
        /// </summary>
        public const string WORK_ORDERS = "workorders";

        /// <summary>
        /// information
        /// </summary>
        public const string INFORMATION = "information";

        /// <summary>
        /// security
        /// </summary>
        public const string SECURITY = "security";

        /// <summary>
        /// contactus
        /// </summary>
        public const string CONTACT_US = "contactus";

        /// <summary>
        /// settings
        /// </summary>
        public const string SETTINGS = "settings";

        /// <summary>
        /// reviewratings
        /// </summary>
        public const string REVIEW_RATINGS = "reviewratings";

        /// <summary>
        /// filterrequisitiontype
        /// </summary>
        public const string FILTER_REQUISITION_TYPE = "filterrequisitiontype";

        /// <summary>
        /// engagementdocuments
        /// </summary>
        public const string ENGAGEMENT_DOCUMENTS = "engagementdocuments";

        /// <summary>
        /// Requisiton Documents Menu Item Code
        /// </summary>
        public const string REQUISTION_DOCUMENTS = "requisitiondocuments";
        
        /// <summary>
        /// personaldocuments
        /// </summary>
        public const string PERSONAL_DOCUMENTS = "personaldocuments";

        /// <summary>
        /// Pending Document Code
        /// </summary>
        public const string PENDING_DOCUMENTS = "pendingdocuments";

        /// <summary>
        /// sowdocusigndocuments
        /// </summary>
        public const string SOW_DOCUSIGN_DOCUMENTS = "sowdocusigndocuments";

        /// <summary>
        /// RSC document
        /// </summary>
        public const string CHANGE_REQUEST_DOCUSIGN_DOCUMENTS = "changerequestdocusigndocuments";

        /// <summary>
        /// Required Document Code
        /// </summary>
        public const string REQURIED_DOCUMENTS = "requireddocuments";

        /// <summary>
        /// Diversity Certifications
        /// </summary>
        public const string DIVERSITY_CERTIFICATIONS = "diversitycertifications";

        /// <summary>
        /// projectdocuments
        /// </summary>
        public const string PROJECT_DOCUMENTS = "projectdocuments";

        /// <summary>
        /// SOW View Timesheet.
        /// </summary>
        public const string SOW_VIEW_TIMESHEET = "sowviewtimesheet";

        /// <summary>
        /// SOW Create Timesheet.
        /// </summary>
        public const string SOW_CREATE_TIMESHEET = "sowcreatetiemsheet";

        /// <summary>
        /// SOW Approve Timesheet.
        /// </summary>
        public const string SOW_APPROVE_TIMESHEET = "approvesowtimesheet";
    }
}
