namespace CalbeNex.Common
{
    /// <summary>
    /// InterviewOption class
    /// </summary>
    public class InterviewOption
    {
        /// <summary>
        /// type
        /// </summary>
        public const string TYPE = "type";

        /// <summary>
        /// interviewer
        /// </summary>
        public const string INTERVIEWER = "interviewer";

        /// <summary>
        /// timezone
        /// </summary>
        public const string TIMEZONE = "timezone";

        /// <summary>
        /// contactinfo
        /// </summary>
        public const string CONTACTINFO = "contactinfo";

        /// <summary>
        /// duration
        /// </summary>
        public const string DURATION = "duration";

        /// <summary>
        /// location
        /// </summary>
        public const string LOCATION = "location";
    }
}
