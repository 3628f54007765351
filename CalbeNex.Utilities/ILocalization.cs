/*
 * Contract a platform implements for culture handling. It reads and sets the current culture, and
 * converts numbers and dates between the user's culture and English forms, as strings, decimals,
 * doubles or DateTime.
 */
using System;
using System.Globalization;

namespace CalbeNex.Utilities
{
    /// <summary>
    /// The platform's culture service (CultureImplementation in the Android head), reached through
    /// DependencyService. CultureUtility forwards its conversions here.
    /// </summary>
    public interface ILocalization
    {
        /// <summary>
        /// CultureUtility calls this only when its cached culture is null.
        /// </summary>
        CultureInfo GetCurrentCulture();
        void SetCulture(string netLocale);
        decimal GetCultureValue(string Value, string Culture);
        decimal ConvertSpecificLanguageToEnglishForNumber(string Value);
        double ConvertDoubleInUS(string value);
        string GetDecimalValueInEnglish(string value);
        string GetDecimalValueCultureWise(string decimalValue);
        /// <summary>
        /// CultureUtility's two-argument overload formats its value with "0.00" in the invariant
        /// culture before passing it here.
        /// </summary>
        string GetDecimalValueCultureWiseForDisplay(string decimalValue);
        string GetCultureDateWithformat(DateTime date, string format);
        DateTime GetDateValueInEnglish(DateTime date);
        DateTime GetDateValueInEnglish(string date);
        string GetDateValueStringInEnglish(DateTime date);
        string GetDateValueStringInEnglish(string date);
    }
}
