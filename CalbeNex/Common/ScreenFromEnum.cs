namespace CalbeNex
{
    /// <summary>
    /// The screen mode the message center is opened from, kept in AppConstants.ScreenFrom.
    /// </summary>
    public enum ScreenFromEnum
    {
        ClassicMode
    }
}
