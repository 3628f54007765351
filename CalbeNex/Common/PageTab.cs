namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Tab ID 0 of a detail page: its own details, before the more-info tabs.
    /// </summary>
    public enum PageTab
    {
        MoreInfo = 0
    }
}
