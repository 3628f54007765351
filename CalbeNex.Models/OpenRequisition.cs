/*
 * One row of the open requisitions list, holding display text, counts, visibility flags and the
 * IDs needed to act on the row.
 */
namespace CalbeNex.Models
{
    public class OpenRequisition
    {
        public string RequisitionName { get; set; }
        public bool IsCompareLineVisible { get; set; }
        public int ReqID { get; set; }
        /// <summary>
        /// Start and end dates are stored as display text, not DateTime.
        /// </summary>
        public string RequisitionStartDate { get; set; }
        public int RemainingDays { get; set; }
        public string RequisitionEndDate { get; set; }
        public string TargetRate { get; set; }
        public int SubmittedCandidatesCount { get; set; }
        public int MatchingCandidatesCount { get; set; }
        public int MasterSupplierID { get; set; }
        /// <summary>
        /// Holds a second form of TargetRate, and IsTargetRateVisible controls whether the rate is
        /// shown.
        /// </summary>
        public string TargetRate_dv { get; set; }
        public bool IsTargetRateVisible { get; set; }
        public int JobCategoryID { get; set; }
        public int ReqDistID { get; set; }
        /// <summary>
        /// Two separate type IDs are kept, and nothing here makes them agree.
        /// </summary>
        public int RequisitionTypeID { get; set; }
        public int ReqTypeID { get; set; }
        public bool ShowSubmitLink { get; set; }
        public int VendorID { get; set; }
        /// <summary>
        /// Holds the matching count already combined with its label as text.
        /// </summary>
        public string MatchingCandidatesCountwithLabel { get; set; }
    }
}
