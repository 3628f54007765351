/*
 * Converts numbers and dates between the current thread's culture and en-US text, and sets the
 * app-wide culture. GetCurrentCulture prefers the logged-on user's culture from App.UserSession
 * and applies it through SetCulture; otherwise it copies the thread's culture. Number parsing goes
 * through GetCulValue, which strips a culture-specific grouping character and then parses,
 * returning 0 on failure. Several methods switch Thread.CurrentThread.CurrentCulture to en-US for
 * one conversion and then rebuild the previous culture from its saved name.
 */
using System;
using System.Globalization;
using System.Threading;
using CalbeNex.Utilities;

namespace CalbeNex.Droid.Culture
{
    public class CultureImplementation : ILocalization
    {
        /// <summary>
        /// Each call that finds a user culture also resets the thread and default cultures, so
        /// merely reading the culture changes global state.
        /// </summary>
        public CultureInfo GetCurrentCulture()
        {
            CultureInfo ci = null;

            // UserCulture must be a valid culture name, or the CultureInfo constructor throws
            // CultureNotFoundException.
            if (App.UserSession != null && App.UserSession.LoggedonUser != null && App.UserSession.LoggedonUser.UserCulture != null)
            {
                ci = new CultureInfo(App.UserSession.LoggedonUser.UserCulture);
                SetCulture(App.UserSession.LoggedonUser.UserCulture);
            }
            else
            {
                ci = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            }

            return ci;
        }

        /// <summary>
        /// CreateSpecificCulture turns a neutral name such as "de" into a specific culture, so
        /// number and date formatting get concrete rules. Setting the DefaultThread properties as
        /// well makes threads started later use the same culture.
        /// </summary>
        public void SetCulture(string netLocale)
        {
            var ci = CultureInfo.CreateSpecificCulture(netLocale);
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            CultureInfo.DefaultThreadCurrentCulture = ci;
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }

        public decimal ConvertSpecificLanguageToEnglishForNumber(string Value)
        { return GetCulValue(Value, Thread.CurrentThread.CurrentCulture.Name); }

        /// <summary>
        /// Uses the current thread culture's parse rules. AllowThousands is not set, so any
        /// grouping separator makes the parse fail. Under de-DE, "12,5" gives 12.5, while "1.234,5"
        /// gives 0. A result of 0 cannot be told apart from a failed parse.
        /// </summary>
        public double ConvertDoubleInUS(string value)
        {
            NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

            CultureInfo ci = CultureInfo.CreateSpecificCulture(Thread.CurrentThread.CurrentCulture.Name);

            double result = 0;
            bool tryParse = double.TryParse(value, style, ci, out result);
            if (tryParse)
                return result;
            else
                return 0;
        }

        /// <summary>
        /// Explicit interface member, so it can only be called through an ILocalization reference.
        /// </summary>
        decimal ILocalization.GetCultureValue(string Value, string Culture)
        { return GetCulValue(Value, Culture); }

        /// <summary>
        /// Example under de-DE: "1.234,5" has "." stripped to give "1234,5", which parses to 1234.5
        /// and is then written as "1234.5".
        /// </summary>
        public string GetDecimalValueInEnglish(string value)
        {
            string convertedValue = string.Empty;

            decimal convertedDecimalvalue = GetCulValue(value, Thread.CurrentThread.CurrentCulture.Name);
           
            string currentCultureName = Thread.CurrentThread.CurrentCulture.Name;

            // Convert.ToString on a decimal formats with the current culture, so the thread is
            // switched to en-US to get "." as the decimal separator.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            convertedValue = Convert.ToString(convertedDecimalvalue);
            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);


            return convertedValue;
        }


        /// <summary>
        /// Strips the grouping character for the current culture, e.g. "1.234,50" becomes "1234,50"
        /// under de-DE. The culture list and characters mirror GetCulValue's switch, and the two
        /// should be changed together.
        /// </summary>
        public string GetDecimalValueCultureWise(string decimalValue)
        {
            string decimalValueWithOutComma = decimalValue;

            // Cultures not listed fall through and return the input unchanged.
            switch (Thread.CurrentThread.CurrentCulture.Name)
            {
                case "en-US":
                    decimalValueWithOutComma = decimalValue.Replace(",", "");
                    break;
                case "de-DE":
                    decimalValueWithOutComma = decimalValue.Replace(".", "");
                    break;
                case "sv-SE":
                    decimalValueWithOutComma = decimalValue.Replace(".", "");
                    break;
                case "nl-NL":
                    decimalValueWithOutComma = decimalValue.Replace(".", "");
                    break;
                case "pl-PL":
                    decimalValueWithOutComma = decimalValue.Replace(" ", "");
                    break;
                case "fr-FR":
                    decimalValueWithOutComma = decimalValue.Replace(" ", "");
                    break;
                case "es-ES":
                    decimalValueWithOutComma = decimalValue.Replace(".", "");
                    break;
            }

            return decimalValueWithOutComma;
        }

        /// <summary>
        /// Example under sv-SE: "12.5" becomes "12,5". Under en-US the text is returned as it
        /// stands.
        /// </summary>
        public string GetDecimalValueCultureWiseForDisplay(string decimalValue)
        {
            string decimalValueWithOutComma = decimalValue;

            // Only "." is replaced with ","; a value that already holds grouping commas would get
            // more commas mixed in. Unlisted cultures return the input unchanged.
            switch (Thread.CurrentThread.CurrentCulture.Name)
            {
                case "en-US":
                    decimalValueWithOutComma = decimalValue;
                    break;
                case "de-DE":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
                case "sv-SE":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
                case "nl-NL":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
                case "pl-PL":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
                case "fr-FR":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
                case "es-ES":
                    decimalValueWithOutComma = decimalValue.Replace(".", ",");
                    break;
            }

            return decimalValueWithOutComma;
        }

        public string GetCultureDate(DateTime date)
        {
            // The month abbreviation comes from the current culture, so the same date gives
            // different text for different cultures.
            return date.ToString("dd-MMM-yyyy");
        }
        public string GetCultureDateWithformat(DateTime date, string format)
        {
            return date.ToString(format);
        }


        /// <summary>
        /// Both date.ToString() and DateTime.Parse run under en-US, so the round trip succeeds. The
        /// default format carries no fractional seconds, so the result keeps only whole seconds.
        /// </summary>
        public DateTime GetDateValueInEnglish(DateTime date)
        {
            DateTime convertedValue;

            string currentCultureName = Thread.CurrentThread.CurrentCulture.Name;

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            convertedValue = DateTime.Parse(date.ToString());

            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);


            return convertedValue;
        }

        public string GetDateValueStringInEnglish(DateTime date)
        {
            //change culture to english about to convert into string
            //More details in GetDateValueInEnglish().
            string convertedValue;

            string currentCultureName = Thread.CurrentThread.CurrentCulture.Name;

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // The returned text uses en-US general format: month/day/year followed by a time with
            // AM/PM.
            convertedValue = DateTime.Parse(date.ToString()).ToString();

            //Change one more time to current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);


            return convertedValue;
        }

        /// <summary>
        /// The text is read with the caller's culture, because TryParse and Convert.ToDateTime run
        /// before the switch to en-US. Text that cannot be parsed yields DateTime.MinValue instead
        /// of an exception.
        /// </summary>
        public DateTime GetDateValueInEnglish(string date)
        {
            string currentCultureName = Thread.CurrentThread.CurrentCulture.Name;
            DateTime converter =default(DateTime);
            DateTime convertedValue;
            bool isConverted = DateTime.TryParse(date,out converter);
            if (isConverted)
            {
               converter=Convert.ToDateTime(date);

            }
            else {
                converter=DateTime.MinValue;
            }

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            convertedValue = Convert.ToDateTime(converter);

            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);


            return convertedValue;
        }

       
       
        public string GetDateValueStringInEnglish(string date)
        {
            //change culture to english about to convert into string
            //More details in GetDateValueInEnglish().

            string currentCultureName = Thread.CurrentThread.CurrentCulture.Name;

            // Parsed with the current culture before the switch. Unlike the string overload of
            // GetDateValueInEnglish, bad text here throws FormatException.
            DateTime tempDate = Convert.ToDateTime(date);

            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            // The DateTime is formatted while en-US is active, which gives en-US general date and
            // time text.
            string convertedValue = Convert.ToDateTime(tempDate).ToString();

            //Change one more time to current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);


            return convertedValue;
        }

        public string GetCultureDate(DateTime? date)
        {
            // For null, ToString on an empty Nullable returns an empty string.
            if (date != null)
                return Convert.ToDateTime(date).ToString("dd-MMM-yyyy");
            else
                return date.ToString();
        }

        /// <summary>
        /// Example for en-US: "-1,234.56" has "," stripped to give "-1234.56", which parses to
        /// -1234.56. A null Value becomes "" for the listed cultures, and that fails to parse. For
        /// other cultures, null reaches TryParse directly and also fails. Either way the method
        /// returns 0.
        /// </summary>
        private decimal GetCulValue(string Value, string Culture)
        {
            // AllowThousands is absent, so a grouping character that survives the switch below
            // makes the parse fail and return 0.
            NumberStyles style = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;

            CultureInfo ci = CultureInfo.CreateSpecificCulture(Culture);

            // The separator stripping is chosen by the Culture argument, the same culture whose
            // parse rules read the text below.
            switch (Culture)
            {
                case "de-DE":
                    Value = Value != null ? Value.Replace(".", "") : "";
                    break;
                case "sv-SE":
                    Value = Value != null ? Value.Replace(".", "") : "";
                    break;
                case "nl-NL":
                    Value = Value != null ? Value.Replace(".", "") : "";
                    break;
                case "en-US":
                    Value = Value != null ? Value.Replace(",", "") : "";
                    break;
                case "pl-PL":
                    // pl-PL and fr-FR strip only the ordinary space character, so any other
                    // whitespace used for grouping stays in the text.
                    Value = Value != null ? Value.Replace(" ", "") : "";
                    break;
                case "fr-FR":
                    Value = Value != null ? Value.Replace(" ", "") : "";
                    break;
                case "es-ES":
                    Value = Value != null ? Value.Replace(".", "") : "";
                    break;
            }

            decimal result = 0;
            bool tryParse = decimal.TryParse(Value, style, ci, out result);
            if (tryParse)
                return result;
            else
                return 0;
        }
    }
}
