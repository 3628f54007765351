/*
 * Tab identifiers coded 1 to 17 without gaps or aliases.
 */
namespace CalbeNex.Common.Enums
{
    public enum TabTypes
    {
        Date = 1,
        PayCode = 2,
        TrackCode = 3,
        Units = 4,
        Category = 5,
        ExpenseType = 6,
        CurrencyCode = 7,
        UDFDropDown = 8,
        Engagement=9,
        Resource = 10,
        /// <summary>
        /// TrackCode (3) and TrackCodes (14) are separate codes, so one cannot stand in for the
        /// other.
        /// </summary>
        Entries = 11,
        Notes = 12,
        AdjustmentTrack = 13,
        TrackCodes = 14,
        Attachments = 15,
        AdditionalInformation = 16,
        ManagedProjects = 17
    }
}
