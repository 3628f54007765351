namespace CalbeNex
{
    /// <summary>
    /// App-wide values that views read and set.
    /// </summary>
    public static class AppConstants
    {
        /// <summary>The screen mode the message center was opened from (a ScreenFromEnum value).</summary>
        public static int ScreenFrom { get; set; }

        public static class deviceConstants
        {
            /// <summary>How many items before the end of a list the next page is requested.</summary>
            public const int itemTreshold = 1;
        }
    }
}
