namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Note object subtype IDs (Note.ObjectSubtypeID). The value is a guess; no twin exists.
    /// </summary>
    public enum ObjectSubtypeIDs
    {
        AGING_EDIT = 1
    }
}
