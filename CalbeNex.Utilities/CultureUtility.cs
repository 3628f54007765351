using System;
using System.Globalization;
using System.Resources;
using Xamarin.Forms;

namespace CalbeNex.Utilities
{
    /// <summary>
    /// Reads the app's strings from Resources/AppResources.resx and converts numbers and dates
    /// between the user's culture and en-US through the platform's ILocalization.
    /// </summary>
    public static class CultureUtility
    {
        #region Fields
        /// <summary>
        /// The culture the strings are read in. Sign-in sets it to null so the next read takes
        /// the signed-in user's culture.
        /// </summary>
        public static CultureInfo currentCulture;

        // The code spells some keys in several cases ("Btn_CANCEL", "BTN_CANCEL"); a .resx holds each name once.
        private static readonly ResourceManager resourceManager =
            new ResourceManager("CalbeNex.Utilities.Resources.AppResources", typeof(CultureUtility).Assembly) { IgnoreCase = true };
        #endregion

        #region Strings
        /// <summary>
        /// The text stored under the key; the key itself where there is none. A title gets ": "
        /// after it, for a caption followed by its value.
        /// </summary>
        public static string GetResxNameByValue(this string key, bool isTitle = false)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            if (currentCulture == null)
            {
                currentCulture = Localization.GetCurrentCulture();
            }
            string text = resourceManager.GetString(key, currentCulture) ?? key;
            return isTitle ? text + ": " : text;
        }
        #endregion

        #region Conversions
        public static decimal ConvertSpecificLanguageToEnglishForNumber(string value)
        {
            return Localization.ConvertSpecificLanguageToEnglishForNumber(value);
        }

        public static double ConvertDoubleInUS(string value)
        {
            return Localization.ConvertDoubleInUS(value);
        }

        public static string GetDecimalValueInEnglish(string value)
        {
            return Localization.GetDecimalValueInEnglish(value);
        }

        public static string GetDecimalValueCultureWise(string decimalValue)
        {
            return Localization.GetDecimalValueCultureWise(decimalValue);
        }

        public static string GetDecimalValueCultureWiseForDisplay(string decimalValue)
        {
            return Localization.GetDecimalValueCultureWiseForDisplay(decimalValue);
        }

        /// <summary>
        /// Shows an amount with two decimals in the user's culture: the decimal value, or the
        /// double value where the decimal one is 0.
        /// </summary>
        public static string GetDecimalValueCultureWiseForDisplay(decimal decimalValue, double doubleValue)
        {
            decimal value = decimalValue != 0 ? decimalValue : (decimal)doubleValue;
            return GetDecimalValueCultureWiseForDisplay(value.ToString("0.00", CultureInfo.InvariantCulture));
        }

        public static string GetCultureDateWithformat(this DateTime date, string format)
        {
            return Localization.GetCultureDateWithformat(date, format);
        }

        public static DateTime GetDateValueInEnglish(DateTime date)
        {
            return Localization.GetDateValueInEnglish(date);
        }

        public static DateTime GetDateValueInEnglish(string date)
        {
            return Localization.GetDateValueInEnglish(date);
        }

        public static string GetDateValueStringInEnglish(DateTime date)
        {
            return Localization.GetDateValueStringInEnglish(date);
        }

        public static string GetDateValueStringInEnglish(string date)
        {
            return Localization.GetDateValueStringInEnglish(date);
        }
        #endregion

        private static ILocalization Localization => DependencyService.Get<ILocalization>();
    }
}
