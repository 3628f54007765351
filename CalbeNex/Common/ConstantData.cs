using CalbeNex.Common.Enums;

namespace CalbeNex.Common
{
    /// <summary>
    /// Ids of the look-up lists the filters load through MultiSelectDropDownsRequest; the values are
    /// those of <see cref="MultiSelectTypes"/>.
    /// </summary>
    public static class ConstantData
    {
        public static class LookupDropDownTypeId
        {
            public const int Submission_Status = (int)MultiSelectTypes.Req_SubmissionStatus;
            public const int Interview_Status = (int)MultiSelectTypes.Req_InterviewStatus;
            public const int Agreement = (int)MultiSelectTypes.Agreement;
            public const int Division = (int)MultiSelectTypes.Division;
            public const int Interviewers = (int)MultiSelectTypes.InterviewerLast;
            public const int PrimaryManagers = (int)MultiSelectTypes.PrimaryManagerLast;
            public const int Requisitions = (int)MultiSelectTypes.Req_ReqName;
        }
    }
}
