namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Tab IDs of the milestone details page; MilestoneLineItems is the main details tab, the
    /// more-info tabs come after it.
    /// </summary>
    public enum NMITabType
    {
        MilestoneLineItems = 1,
        MilestoneLineItem = 2,
        ViewTrackCode = 3,
        ViewCustomField = 4
    }
}
