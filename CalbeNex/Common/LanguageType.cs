namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// The backend's language IDs (UserPreferredLanguageID) of the languages the app is translated to.
    /// </summary>
    public enum LanguageType
    {
        English = 1,
        Spanish = 2,
        German = 3,
        French = 4,
        Dutch = 5,
        Swedish = 6,
        Polish = 7
    }
}
