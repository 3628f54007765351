namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Personal info lists opened through the common selection command, beside the MultiSelectTypes
    /// lists.
    /// </summary>
    public enum CommonCategory
    {
        /// <summary>The birth month list; the day list is MultiSelectTypes.Date.</summary>
        DOBCommonCategory = MultiSelectTypes.Month,
        /// <summary>The country of the national ID (70 is unused by MultiSelectTypes).</summary>
        ResidentCountryCommonCategory = 70
    }
}
