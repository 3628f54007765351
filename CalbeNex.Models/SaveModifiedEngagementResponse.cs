/*
 * Result of saving a modified engagement. The response wraps a ModifyEngagementResponse that holds
 * outcome flags, messages, identifying IDs and an optional EngagementChangeRequest summary whose
 * values are all strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CalbeNex.Models
{
    public class SaveModifiedEngagementResponse : ResponseBase
    {
        /// <summary>
        /// Not initialized, so ModifyEngagementData is null until assigned.
        /// </summary>
        public ModifyEngagementResponse ModifyEngagementData { get; set; }
    }

    public class ModifyEngagementResponse
    {
        /// <summary>
        /// A new result starts as succeeded, with no redirect and with DisplayMessage and
        /// MessageForPassedWorkers as empty strings, while ErrorMessage, OkButtonMethod and
        /// EngagementChangeRequest stay null; a caller must clear Succeeded to report failure.
        /// </summary>
        public ModifyEngagementResponse()
        {
            Succeeded = true;
            IsRedirectRequired = false;
            DisplayMessage = String.Empty;
            MessageForPassedWorkers = String.Empty;
        }
        public bool Succeeded { get; set; }
        public bool IsRedirectRequired { get; set; }
        public bool IsChangedByUser { get; set; }
        public int JavaScriptType { get; set; }
        public string DisplayMessage { get; set; }
        public string OkButtonMethod { get; set; }
        public string ErrorMessage { get; set; }
        public string MessageForPassedWorkers { get; set; }
        public int EngagementID { get; set; }
        public int ClientID { get; set; }
        public int ReqID { get; set; }
        public int RequisitionTypeID { get; set; }
        public bool IsChangeRequestNegotiationChecked { get; set; }
        public EngagementChangeRequest EngagementChangeRequest { get; set; }
        public bool IsChangeRequestAutoApproval { get; set; }
    }

    public class EngagementChangeRequest
    {
        /// <summary>
        /// All values are strings, so dates, amounts and percentages arrive in text form.
        /// </summary>
        public string ApprovalStatusName { get; set; }
        public string StatusChangeDate { get; set; }
        public string OrgLevelName { get; set; }
        public string EngagementStartDate { get; set; }
        public string EngagementEndDate { get; set; }
        public string EngagementDuration { get; set; }
        public string AdditionalFundRequested { get; set; }
        public string TotalSpendPercent { get; set; }
        public string JustificationForChange { get; set; }
    }
}
