/*
 * One candidate row in a search result, holding contact details, availability, rates, submit and
 * hire counts, resume location, scores, tenure values and customized fields.
 */
using System;
using System.Collections.Generic;

namespace CalbeNex.Models
{
    public class SubmitCandidateResponse
    {
        public int ReqCandID { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string EmailAddress { get; set; }
        public string Phone { get; set; }
        /// <summary>
        /// The nullable date and its display text are filled in separately.
        /// </summary>
        public DateTime? DateAvailable { get; set; }
        public string DateAvailableDisp { get; set; }
        public string PreferredJob { get; set; }
        public string ReqCandStatusName { get; set; }
        /// <summary>
        /// The currency ID is held as text.
        /// </summary>
        public string ReqCandCurrencyID { get; set; }
        /// <summary>
        /// PayRate is nullable so an unknown rate stays distinct from zero. BillRate is not
        /// nullable and defaults to zero.
        /// </summary>
        public decimal? PayRate { get; set; }
        public decimal BillRate { get; set; }
        public int Submits { get; set; }
        public int Hires { get; set; }
        public int SubmitsThisReq { get; set; }
        public string PayFreq { get; set; }
        public string ResumeRelativePath { get; set; }
        public string ResumeText { get; set; }
        public string ResourceCode { get; set; }
        public int CandidateScore { get; set; }
        public float ScheduledHours { get; set; }
        public int ScheduleCount { get; set; }
        /// <summary>
        /// Carried on each row, so every row of a page can report the total count of the search.
        /// </summary>
        public int TotalRowCount { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public List<CustomizedField> CustomizedFieldsCollection { get; set; }
        public bool ShowSubmitLink { get; set; }
        /// <summary>
        /// The overall score is nullable so "no score" stays distinct from zero. The component
        /// scores below are plain ints that default to zero.
        /// </summary>
        public int? ZindexScore { get; set; }
        public string ZindexDistribution { get; set; }
        public int ExperienceZindex { get; set; }
        public int SkillZindex { get; set; }
        public int JobFitZindex { get; set; }
        public int RemainingZindex { get; set; }
        public decimal CandidateReviewScore { get; set; }
        public decimal QualityScore { get; set; }
        public decimal DeliverableScore { get; set; }
        public decimal RehireScore { get; set; }
        /// <summary>
        /// The tenure values are all nullable, so each can be absent independently of the others.
        /// </summary>
        public bool? IsTenureCompleted { get; set; }
        public int? MaxLengthOfService { get; set; }
        public int? BreakInService { get; set; }
        public int? LengthOfService { get; set; }
        public int? TenureRuleID { get; set; }
        public int? MaxBreakInService { get; set; }
        public string SubmitReqButtonText { get; set; }
        public int BlanckSpace { get; set; }
    }
}
