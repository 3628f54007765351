namespace CalbeNex.Common
{
    /// <summary>
    /// Status of the recipient failed, Invalid, Suppressed, Success, Rejected
    /// </summary>
    public enum EmailResponseStatus
    {
        /// <summary>
        /// Failed state.
        /// </summary>
        Failed = 1,

        /// <summary>
        /// InValid state.
        /// </summary>
        Invalid = 2,

        /// <summary>
        /// Suppressed state.
        /// </summary>
        Suppressed = 3,

        /// <summary>
        /// Success state.
        /// </summary>
        Success = 4,

        /// <summary>
        /// Rejected state.
        /// </summary>
        Rejected = 5
    }
}
