using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace CalbeNex.Utilities
{
    public static class LinqExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>The whole number the text holds; 0 where it holds none.</summary>
        public static int ConvertToInteger(this string value)
        {
            int.TryParse(value, out int result);
            return result;
        }

        /// <summary>True when the text is a number in the user's culture (sign, separators and decimals allowed).</summary>
        public static bool IsValidMoney(string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
        }
    }
}
