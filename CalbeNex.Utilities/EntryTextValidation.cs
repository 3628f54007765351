using System.Globalization;
using System.Linq;
using System.Net;

namespace CalbeNex.Utilities
{
    /// <summary>
    /// Filters and checks for what the user types in entry fields.
    /// </summary>
    public static class EntryTextValidation
    {
        #region Filters
        /// <summary>Keeps only the digits and the decimal separators ('.' and ',').</summary>
        public static string AllowNumeric(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : new string(value.Where(c => char.IsDigit(c) || c == '.' || c == ',').ToArray());
        }

        /// <summary>As AllowNumeric, with a leading minus sign kept.</summary>
        public static string AllowNumericWithSign(string value)
        {
            return string.IsNullOrEmpty(value) ? value : (value.StartsWith("-") ? "-" : string.Empty) + AllowNumeric(value);
        }

        /// <summary>The number typed in the user's culture, rewritten with two decimals in that culture.</summary>
        public static string ValidateNumberCulture(string value)
        {
            decimal number = CultureUtility.ConvertSpecificLanguageToEnglishForNumber(value);
            return CultureUtility.GetDecimalValueCultureWiseForDisplay(number.ToString("0.00", CultureInfo.InvariantCulture));
        }

        /// <summary>True for a phone number of 7 to 15 digits and nothing else.</summary>
        public static bool ValidPhoneNumber(string value)
        {
            return !string.IsNullOrEmpty(value) && value.Length >= 7 && value.Length <= 15 && value.All(char.IsDigit);
        }

        /// <summary>Turns HTML character references sent by the server (e.g. "&amp;amp;") into their characters.</summary>
        public static string HandleSpecialCharacters(string value)
        {
            return WebUtility.HtmlDecode(value);
        }

        /// <summary>Hides all but the last four characters behind '*' (e.g. an SSN).</summary>
        public static string PerformPartialMasking(this string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length <= 4)
            {
                return value;
            }
            return new string('*', value.Length - 4) + value.Substring(value.Length - 4);
        }
        #endregion

        #region Range
        /// <summary>
        /// False, with the message in error, when max is below min: dates when isDate, else
        /// numbers, both as the user's culture writes them. True, with an empty error, otherwise.
        /// </summary>
        public static bool ValidateMaxMin(string min, string max, bool isDate, out string error)
        {
            error = string.Empty;
            bool maxBelowMin = isDate
                ? CultureUtility.GetDateValueInEnglish(max) < CultureUtility.GetDateValueInEnglish(min)
                : CultureUtility.ConvertSpecificLanguageToEnglishForNumber(max) < CultureUtility.ConvertSpecificLanguageToEnglishForNumber(min);
            if (maxBelowMin)
            {
                error = CultureUtility.GetResxNameByValue("MaxValue_greaterORequal_MinValue");
                return false;
            }
            return true;
        }
        #endregion
    }
}
