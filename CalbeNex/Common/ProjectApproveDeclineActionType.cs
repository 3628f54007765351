namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// ActionID a project approval step sends; the same 3 and 4 the approve-projects list sends.
    /// </summary>
    public enum ProjectApproveDeclineActionType
    {
        Approve = 3,
        Decline = 4
    }
}
