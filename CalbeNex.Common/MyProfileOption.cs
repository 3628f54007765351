namespace CalbeNex.Common
{
    /// <summary>
    /// MyProfileOption class
    /// </summary>
    public class MyProfileOption
    {
        /// <summary>
        /// country
        /// </summary>
        public const string COUNTRY = "country";

        /// <summary>
        /// state
        /// </summary>
        public const string STATE = "state";

        /// <summary>
        /// countrynationalid
        /// </summary>
        public const string COUNTRY_NATIONAL_ID = "countrynationalid";

        /// <summary>
        /// birthmonth 
        /// </summary>
        public const string BIRTH_MONTH = "birthmonth";

        /// <summary>
        /// birthday
        /// </summary>
        public const string BIRTH_DAY = "birthday";

        /// <summary>
        /// phoneno
        /// </summary>
        public const string PHONE_NO = "phoneno";

        /// <summary>
        /// altphoneno 
        /// </summary>
        public const string ALT_PHONE_NO = "altphoneno";

        /// <summary>
        /// timezone
        /// </summary>
        public const string TIMEZONE = "timezone";

        /// <summary>
        /// language 
        /// </summary>
        public const string LANGUAGE = "language";

        /// <summary>
        /// phonecallingcode
        /// </summary>
        public const string PHONE_CALLING_CODE = "phonecallingcode";

        /// <summary>
        /// altphonecallingcode
        /// </summary>
        public const string ALT_PHONE_CALLING_CODE = "altphonecallingcode";
    }
}
