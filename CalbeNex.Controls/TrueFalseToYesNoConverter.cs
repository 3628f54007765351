/*
 * Converts a boolean into the localized string CultureUtility resolves for Yes or No, and hands
 * values back unchanged when converting back.
 */
using System;
using System.Globalization;
using CalbeNex.Utilities;
using Xamarin.Forms;

namespace CalbeNex.Controls
{
    public class TrueFalseToYesNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string message = string.Empty;

            // The cast needs a boxed bool; null or any other type throws here.
            if ((bool)value)
            {
                message = CultureUtility.GetResxNameByValue("Yes", false);
            }
            else
            {
                message = CultureUtility.GetResxNameByValue("No", false);
            }


            return message;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
