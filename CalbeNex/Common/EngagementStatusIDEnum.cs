namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Engagement status IDs read by the engagement details page. Open matches
    /// EngagementStatusType.Open; Active and CloseToNewHiring have no twin, their values are guesses.
    /// </summary>
    public enum EngagementStatusIDEnum
    {
        Open = 2,
        Active = 7,
        CloseToNewHiring = 8
    }
}
