/*
 * Carries one engagement's approve-or-decline decision and its outcome. The decision names the
 * approval step, change request, optional decline reason and note; the outcome record keeps only
 * the ID, name and update date.
 */
using CalbeNex.Common.Enums;

namespace CalbeNex.Models
{
    public class ApproveOrDeclineSOWEngagement
    {
        public int EngagementID { get; set; }
        public string ModifiedDate { get; set; }
        public string EngagementName { get; set; }
        public int ApprovalStepID { get; set; }
        /// <summary>
        /// Nullable, so an approval can leave the decline reason null.
        /// </summary>
        public int? DeclineReasonID { get; set; }
        public int EngagementChangeRequestID { get; set; }
        public string Note { get; set; }
        public ApprovalActionType SelectedActionType { get; set; }
    }

    public class SuccessFailSOWEngagement
    {
        public int EngagementID { get; set; }
        public string EngagementName { get; set; }
        public string UpdatedDate { get; set; }
    }
}
