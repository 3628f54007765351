/*
 * Actions on a requisition submission, numbered implicitly from 0, so Decline is both 0 and the
 * default value.
 */
namespace CalbeNex.Common.Enums
{
    public enum ReqSubmissionAction
    {
        Decline,
        ExtendOffer,
        RequestInterview,
        RescindOffer,
        AddNotes,
        ViewResumeText,
        ViewScoreSelected,
        RemoveFromComparison,
        Competencies,
        Certifications,
        Approve
    }
}
