namespace CalbeNex.ViewModels
{
    /// <summary>
    /// Column names for the rebate list requests.
    /// </summary>
    public static class RebateConstants
    {
        /// <summary>
        /// Sort column used when no sort is chosen in the rebate filter.
        /// </summary>
        public const string RebateID = "RebateID";
    }
}
