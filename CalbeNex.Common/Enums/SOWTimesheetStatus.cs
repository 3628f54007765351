namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Values 1 to 7 are fixed codes, and the default 0 matches no status.
    /// </summary>
    public enum SOWTimesheetStatus
    {
        Saved = 1,
        Approved = 2,
        Selected = 3,
        Cancelled = 4,
        Closed = 5,
        Waiting_for_Manager_Approval = 6,
        Declined=7,
        // Names the SOW timesheet list and detail pages use for the same codes.
        DRAFT = Saved,
        PENDING = Waiting_for_Manager_Approval,
        SUBMITED = Selected,
        Submitted = SUBMITED,
        CANCELED = Cancelled,
        DECLINED = Declined
    }
}
