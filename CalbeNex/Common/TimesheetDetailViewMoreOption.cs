namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// More-info tabs and actions of the SOW timesheet detail page.
    /// </summary>
    public enum TimesheetDetailViewMoreOption
    {
        NoMoorInfo = 0,
        LineItems = 1,
        TotalHours = 2,
        AdjustmentHistory = 3,
        EditTimesheet = 4,
        CancelTimesheet = 5
    }
}
