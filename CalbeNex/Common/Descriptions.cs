namespace CalbeNex.Common.Enums
{
    /// <summary>
    /// Input lengths of the personal info page.
    /// </summary>
    public enum Descriptions
    {
        /// <summary>Digits of a US social security number.</summary>
        SSNCodeLength = 9,
        /// <summary>Longest national ID accepted for other countries.</summary>
        NationalIDCodeLength = 20
    }
}
