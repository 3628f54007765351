using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeNex.Utilities
{
    /// <summary>Shows a bound text without its leading and trailing white space.</summary>
    public class TrimStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? text.Trim() : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
