/*
 * Holds three small shapes used with interview details: a dropdown option, one interview date
 * entry, and a set of button visibility flags.
 */
using System;

namespace CalbeNex.Models
{
    public class DropDownOptionItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool Selected { get; set; }
    }

    public class ReqSubActivityInterviewDetail
    {
        public int ReqSubActivityInterviewDetailID { get; set; }
        public int ReqSubActID { get; set; }
        /// <summary>
        /// InterviewDateTime and InterviewDate are nullable. They are stored apart from the
        /// InterviewTime and PreferedInterviewDateTime strings, so none of these is computed from
        /// another.
        /// </summary>
        public DateTime? InterviewDateTime { get; set; }
        public DateTime? InterviewDate { get; set; }
        public string InterviewTime { get; set; }
        public string IntervieTimeZone { get; set; }
        public int? InterviewDateTimeUTCOffsetMins { get; set; }
        public bool IsSelected { get; set; }
        public bool IsPreferred { get; set; }
        public int CreatedBy { get; set; }
        public int ModifiedBy { get; set; }
        public string PreferedInterviewDateTime { get; set; }
    }

    /// <summary>
    /// Each of the ten flags is a plain bool that defaults to false until set.
    /// </summary>
    public class ReqSubActivityButtonVisibility
    {
        public bool IsSendButtonVisible { get; set; }
        public bool IsResetButtonVisible { get; set; }
        public bool IsNewButtonVisible { get; set; }
        public bool IsCancelButtonVisible { get; set; }
        public bool IsAcceptButtonVisible { get; set; }
        public bool IsCompleteButtonVisible { get; set; }
        public bool IsExtendOfferButtonVisible { get; set; }
        public bool IsReInterviewButtonVisible { get; set; }
        public bool IsDeclineButtonVisible { get; set; }
        public bool IsClearFormButtonVisible { get; set; }
    }
}
