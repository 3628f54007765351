/*
 * Carries what an interview-details screen needs for one submission: the current interview values
 * as preformatted strings, and the selectable interviewers, time zones and interview types. It
 * also holds prior activities, button visibility and hire or offer flags. It has no constructor,
 * so every list and object member is null until a caller assigns it. OldReqSubStatusID and
 * PriorToOldReqSubStatusID also appear on SendInterviewRequestData, so they can travel back with a
 * send request.
 */
using System.Collections.Generic;


namespace CalbeNex.Models
{
    public class InterviewDetailsResponse : ResponseBase
    {
        public int ContactID { get; set; }
        public string ReqName { get; set; }
        public string TZAbbreviation { get; set; }
        public string ReqSubActIntrvBy { get; set; }
        public string ReqSubActIntrvDate { get; set; }
        public string ReqSubActIntrvTime { get; set; }
        public string ReqSubActIntrvDuration { get; set; }
        public string ReqSubActNote { get; set; }
        public string ReqSubActIntrvTimeZone { get; set; }
        public string ReqSubActIntrvLocPhone { get; set; }
        public string ContactInfo { get; set; }
        public string ReqSubActivityStatus { get; set; }
        public bool ReqSubActIntrvPhone { get; set; }
        public int OldReqSubStatusID { get; set; }
        public int PriorToOldReqSubStatusID { get; set; }
        public List<DropDownOptionItem> InterviewerNameSelectList { get; set; }
        public List<DropDownOptionItem> InterviewTimeZoneSelectList { get; set; }
        public List<ReqSubActivity> ReqSubActivitiesForInterviewDetails { get; set; }
        public UserInfo LoggedonUser { get; set; }
        public ReqSubActivityButtonVisibility ReqSubActivityButtonVisibility { get; set; }
        public bool LoadInterviewDetailsGrid { get; set; }
        public int ReqSubStatusID { get; set; }
        public int ReqCandID { get; set; }
        public int ClientID { get; set; }
        public bool IsHire { get; set; }
        public bool IsOffer { get; set; }
        public bool IsVisible { get; set; }
        public bool IsDisabled { get; set; }
        public string CandidateName { get; set; }
        public bool IsEditMode { get; set; }
        public bool IsSupplierInterviewRequestMode { get; set; }
        public List<ReqSubActivityInterviewDetail> ReqSubActivityInterviewDetails { get; set; }
        /// <summary>
        /// Stored as a list of KeyValuePair, so order is preserved and duplicate keys are allowed,
        /// unlike a dictionary.
        /// </summary>
        public List<KeyValuePair<string, string>> CancelInterviewCollection { get; set; }
        public string InterviewTypeName { get; set; }
        public int InterviewTypeID { get; set; }
        /// <summary>
        /// Typed as InterviewType items, whereas SendInterviewRequestData holds its type list as
        /// SelectListItem entries, so the two cannot be assigned to each other directly.
        /// </summary>
        public List<InterviewType> InterviewTypeSelectList { get; set; }
        public string StandardName { get; set; }
        public bool ShowCancelReasons { get; set; }
        public string ReqStatus { get; set; }
        public string InterviewFormattedDateTime { get; set; }
        public string InterviewStatus { get; set; }
        public int ReqID { get; set; }
        public int ReqSubID { get; set; }
        public int OrgLevelID { get; set; }
        public bool RequireVendorToAcceptOffer { get; set; }
        public bool PreQualifiedCandidateOnly { get; set; }
        /// <summary>
        /// A whole number here, while ExtendHireOrOfferCandidateRequest takes a nullable float.
        /// Assigning this value there converts implicitly, so 85 becomes 85.0f.
        /// </summary>
        public int CandidateScore { get; set; }
        public string PageTitle { get; set; }
    }
}
