/*
 * Defines the request shapes for reading, updating and sending interview details.
 * InterviewDetailsRequest and UpdateInterviewDetailsRequest each wrap one
 * InterviewDetailsRequestData, as SendInterviewDetailsRequest does. That data names the
 * submission, requisition, contact and an integer Action, and holds a send part and an update
 * part. No type here has a constructor, so nested objects and lists are null until a caller
 * creates them.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class InterviewDetailsRequest : RequestBase
    {
        public InterviewDetailsRequestData InterviewDetailsRequestData { get; set; }
    }

    public class UpdateInterviewDetailsRequest: RequestBase
    {
        public InterviewDetailsRequestData InterviewDetailsRequestData { get; set; }
    }

    public class InterviewDetailsRequestData
    {
        public int ReqSubID { get; set; }
        public int ReqID { get; set; }
        public int Action { get; set; }
        public int ContactID { get; set; }
        /// <summary>
        /// The send and update parts sit side by side. Either can be left null, and nothing here
        /// requires exactly one of them to be set.
        /// </summary>
        public SendInterviewRequestData SendInterviewRequestData { get; set; }
        public UpdateInterviewRequestData UpdateInterviewRequestData { get; set; }
    }

    public class SendInterviewRequestData
    {
        public string ReqSubActIntrvLocPhone { get; set; }
        public string ReqSubActivityStatusHistoryModifiedDate { get; set; }
        public string ReqSubACtivityStatusHistoryModifiedBy { get; set; }
        /// <summary>
        /// Not derived from ReqSubActivityInterviewDetails.Count, so adding or removing a detail
        /// leaves this value unchanged.
        /// </summary>
        public int DateTimeCount { get; set; }
        public int OldReqSubStatusID { get; set; }
        public int PriorToOldReqSubStatusID { get; set; }
        public string ReqSubActIntrvBy { get; set; }
        public DateTime? ReqSubActIntrvDate { get; set; }
        public List<ReqSubActivityInterviewDetail> ReqSubActivityInterviewDetails { get; set; }
        public string ReqSubActIntrvTime { get; set; }
        public string ReqSubActIntrvDuration { get; set; }
        public string ReqSubActNote { get; set; }
        public string ReqSubActIntrvTimeZone { get; set; }
        public string ContactInfo { get; set; }
        public string ReqSubActivityStatus { get; set; }
        public List<DropDownOptionItem> InterviewerNameSelectList { get; set; }
        public int InterviewTypeId { get; set; }
        public string InterviewTypeName { get; set; }
        /// <summary>
        /// Holds SelectListItem entries, unlike ReqSubActivity and InterviewDetailsResponse, which
        /// list InterviewType objects, so moving the list between them needs a conversion.
        /// </summary>
        public IEnumerable<SelectListItem> InterviewTypeSelectList { get; set; }
        public string StandardName { get; set; }
        public List<DropDownOptionItem> InterviewTimeZoneSelectList { get; set; }
        public ReqSubActivityButtonVisibility ReqSubActivityButtonVisibility { get; set; }
        public bool LoadInterviewDetailsGrid { get; set; }
        public int ReqSubStatusID { get; set; }
        public string ValidationError { get; set; }
        public string ControlErrorMessages { get; set; }
        public int ReqCandID { get; set; }
        public int ClientID { get; set; }
        public bool IsHire { get; set; }
        public bool IsOffer { get; set; }
        public bool IsEditMode { get; set; }
        public bool IsSupplierInterviewRequestMode { get; set; }
        public UserInfo LoggedonUser { get; set; }
        public string UserPreferredTimeZone { get; set; }
        public string CandidateName { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDisabled { get; set; }
        /// <summary>
        /// StatusReasonID also appears on UpdateInterviewRequestData, so a request with both parts
        /// set carries two separate values.
        /// </summary>
        public int StatusReasonID { get; set; }
    }

    /// <summary>
    /// Edits one interview entry picked by ReqSubActivityInterviewDetailID. Its date and time
    /// arrive as one string, unlike the nullable DateTime on ReqSubActivityInterviewDetail, so the
    /// value crosses as text rather than a typed date.
    /// </summary>
    public class UpdateInterviewRequestData
    {
        public string ContactInfo { get; set; }
        public string InterviewDateTime { get; set; }
        public int ReqSubActivityInterviewDetailID { get; set; }
        public string Note { get; set; }
        public int StatusReasonID { get; set; }
        public string StandardName { get; set; }
    }
}
