namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Sort tabs of the timesheet entries list.
    /// </summary>
    public enum TimeSheetEntryTabType
    {
        DateTab = 1,
        PayCodeTab = 2,
        TrackCodeTab = 3
    }
}
