using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    /// <summary>
    /// Turns true into false and false into true, both ways, for bindings such as IsVisible that
    /// need the opposite of a flag.
    /// </summary>
    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
