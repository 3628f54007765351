namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Ethnic origin IDs (DiversityInfo.EthnicOriginID) the personal info page tests for.
    /// </summary>
    public enum DIEthnicOriginIDs
    {
        /// <summary>Shows the free-text "other" entry.</summary>
        Other = 8
    }
}
