/*
 * Holds one interview row for a list view: candidate, requisition, manager, vendor, submission and
 * interviewer details, plus visibility flags for row actions. Most members are plain settable
 * values. Three read-only properties derive message-center visibility from the permission flags,
 * so they follow those flags and are never assigned directly. Dates arrive both as typed values
 * and as ready-formatted strings such as InterviewFormattedDateTime, InterviewDate and
 * InterviewTime. These strings are stored separately and are not computed from
 * ReqSubActIntrvDateTime.
 */
using System;
using CalbeNex.Common;
using CalbeNex.Utilities;

namespace CalbeNex.Models
{
    public class Interview
    {
        public long RowID { get; set; }
        public string CandidateFullName { get; set; }
        public string CandidateFirstName { get; set; }
        public string CandidateLastName { get; set; }
        public string CandidateMidName { get; set; }
        public int ReqCandID { get; set; }
        public int MasterSupplierID { get; set; }
        public int ReqID { get; set; }
        public string ReqName { get; set; }
        public bool PreIdentifiedReq { get; set; }
        public int ReqTypeID { get; set; }
        public int? RequisitionTypeID { get; set; }
        public int ReqStatusID { get; set; }
        public string ReqStatusName { get; set; }
        public string ManagerFullName { get; set; }
        public string ManagerFirstName { get; set; }
        public string ManagerMiddleName { get; set; }
        public string ManagerLastName { get; set; }
        public string ManagerEmailAddress { get; set; }
        public string ManagerPhoneNum { get; set; }
        public string OtherManagers { get; set; }
        public int ManagerContactID { get; set; }
        public int DivisionID { get; set; }
        public string Division { get; set; }
        public int VendorID { get; set; }
        public string VendorName { get; set; }
        public int ReqSubID { get; set; }
        public int ReqDistID { get; set; }
        public int ClientID { get; set; }
        public string ReqSubSubmitDate { get; set; }
        public int ReqSubStatusID { get; set; }
        public DateTime? RequisitionStartDate { get; set; }
        public bool PreQualifiedCandidateOnly { get; set; }
        public int OrgLevelID { get; set; }
        public DateTime ReqSubActIntrvDateTime { get; set; }
        public string InterviewFormattedDateTime { get; set; }
        public string InterviewDate { get; set; }
        public string InterviewTime { get; set; }
        public string InterviewTypeName { get; set; }
        public string InterviewStatus { get; set; }
        public string ReqSubStatusName { get; set; }
        public bool IsHireLinkVisible { get; set; }
        public bool IsOfferLinkVisible { get; set; }
        public bool IsInterviewLinkVisible { get; set; }
        public bool IsSupplierTooltipAvailable { get; set; }
        public string MSPCompanyName { get; set; }
        public string MSPProgramManagerName { get; set; }
        public string MSPProgramManagerEmail { get; set; }
        public string ApprovalManagerToDisplay { get; set; }
        public string ApprovalManagerToExport { get; set; }
        public string ApprovalManagers { get; set; }
        public bool IsTransactionAllowed { get; set; }
        public string ReqSubActIntrvBy { get; set; }
        public string ReqCandStatusName { get; set; }
        public int DependantDashlatteCount { get; set; }
        public bool HasUsersManagementPermission { get; set; }
        public bool ISMessageTypeEnableForManager { get; set; }
        public bool ISMessageTypeEnableForSupplier { get; set; }
        public bool HasManagerSupplierPermission { get; set; }
        public bool HasViewMessage { get; set; }
        public int InterviewStatusID { get; set; }
        public string VelvanixContactName { get; set; }
        public string VelvanixContactLastName { get; set; }
        public string VelvanixContactFirstName { get; set; }
        public int VelvanixContactID { get; set; }
        public string InterviewerFirstName { get; set; }
        public string InterviewerLastName { get; set; }
        /// <summary>
        /// Requires both HasManagerSupplierPermission and ISMessageTypeEnableForManager, and
        /// ISMessageTypeEnableForSupplier plays no part here. For example, permission true with
        /// manager messaging false gives false.
        /// </summary>
        public bool IsSendOptionVisible { get { return HasManagerSupplierPermission && ISMessageTypeEnableForManager; } }
        /// <summary>
        /// Uses the same permission gate paired with HasViewMessage, so a user without
        /// HasManagerSupplierPermission sees neither option whatever the other flags say.
        /// </summary>
        public bool IsViewOptionVisible { get { return HasManagerSupplierPermission && HasViewMessage; } }
        /// <summary>
        /// True when either option is visible. For example, permission true, manager messaging
        /// false and HasViewMessage true give send false and view true, so the message center still
        /// shows.
        /// </summary>
        public bool IsMessageCenterVisible { get { return IsSendOptionVisible || IsViewOptionVisible; } }
        public bool IsPrimaryManagerVisible { get; set; }
        /// <summary>
        /// Defaults to true through the initializer, so it stays true unless something sets it
        /// false, while the other bool flags here default to false.
        /// </summary>
        public bool IsDetailButtonVisible { get; set; } = true;
    }
}
