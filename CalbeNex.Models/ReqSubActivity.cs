/*
 * Records one activity on a requisition submission, with who acted and when, notes, rate changes
 * and interview type choices. Interview date and time are held as separate nullable DateTime
 * values. A preformatted ReqSubActIntrvDateTime string sits beside them and is stored rather than
 * derived from them. No constructor runs, so the list members stay null until filled.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class ReqSubActivity
    {
        #region Public Properties

        public int ReqSubActID { get; set; }
        public int ReqSubID { get; set; }
        public int ReqID { get; set; }
        public int ReqSubActType { get; set; }
        /// <summary>
        /// Nullable, so an activity recorded without this ID keeps null rather than zero.
        /// </summary>
        public int? ReqSubActBy { get; set; }
        public int? ReqSubActByAdmin { get; set; }
        public DateTime? ReqSubActOn { get; set; }
        public string ReqSubActIntrvBy { get; set; }
        public DateTime? ReqSubActIntrvDate { get; set; }
        public DateTime? ReqSubActIntrvTime { get; set; }
        public string ReqSubActIntrvDuration { get; set; }
        public string ReqSubActIntrvDateTime { get; set; }
        public string ReqSubActIntrvLocPhone { get; set; }
        public string ReqSubActNote { get; set; }
        /// <summary>
        /// Rates are nullable decimals: decimal keeps money amounts exact where float would round,
        /// and null tells a missing rate apart from a real zero.
        /// </summary>
        public decimal? ReqSubActCntrRate { get; set; }
        public int? ContactID { get; set; }
        public string ReqSubActIntrvTimeZone { get; set; }
        public int? ReqSubActIntrvUTCOffsetMins { get; set; }
        /// <summary>
        /// Each rate, markup and fee comes as an Original and Proposed pair, so old and new values
        /// travel together, for example OriginalPayRate 40.00 beside ProposedPayRate 42.50.
        /// </summary>
        public decimal? OriginalBillRate { get; set; }
        public decimal? OriginalPayRate { get; set; }
        public decimal? ProposedPayRate { get; set; }
        public decimal? OriginalClientRate { get; set; }
        public decimal? ProposedClientRate { get; set; }
        public decimal? OriginalSubmittedMarkup { get; set; }
        public decimal? ProposedSubmittedMarkup { get; set; }
        public decimal? OriginalAdminFee { get; set; }
        public decimal? ProposedAdminFee { get; set; }
        public DateTime? InterviewConfirmedDate { get; set; }
        public int? InterviewConfirmedBy { get; set; }
        public string ContactInfo { get; set; }
        public int InterviewTypeID { get; set; }
        public string InterviewTypeName { get; set; }
        public List<InterviewType> InterviewTypeSelectList { get; set; }
        public string TZStandardName_SystemDefaultText { get; set; }
        public bool HasNotes { get; set; }
        public string ReqSubActivityStatusHistoryModifiedDate { get; set; }
        public string ReqSubActivityStatus { get; set; }
        public string ReqSubACtivityStatusHistoryModifiedBy { get; set; }
        public string ReqSubActByName { get; set; }
        public List<ReqSubActivityInterviewDetail> ReqSubActivityInterviewDetails { get; set; }
        public string CandidateName { get; set; }
        public string ReqSubActInterType
        {
            get;
            set;
        }
        #endregion Public Properties
    }
}
