namespace CalbeNex.Common
{
    /// <summary>
    /// Class for colors
    /// </summary>
    public class TelnotraColor
    {
        /// <summary>
        /// Details of the element in the color SUCCESS.
        /// </summary>
        public const string Success = "#3C763D";

        /// <summary>
        /// Details of the color in failure
        /// </summary>
        public const string Failure = "#A94442";

        /// <summary>
        /// Details of the element in the color 3267b0.
        /// </summary>
        public const string Color_3267b0 = "#3267b0";

        /// <summary>
        /// Details of the element in the color 9FC4BA.
        /// </summary>
        public const string Color_9FC4BA = "#9FC4BA";

        /// <summary>
        /// Element of Green theme color 438A77
        /// </summary>
        public const string Color_438A77 = "#438A77";

        /// <summary>
        /// Element of Light Gray  B2B2B2
        /// </summary>
        public const string Color_B2B2B2 = "#B2B2B2";

        /// <summary>
        /// Element of Light Gray  B7B7B7
        /// </summary>
        public const string Color_B7B7B7 = "#B7B7B7";

        /// <summary>
        /// COLOR_444444
        /// </summary>
        public const string Color_444444 = "#444444";

        /// <summary>
        /// COLOR_293F96
        /// </summary>
        public const string Color_293F96 = "#293F96";       
    }
}
