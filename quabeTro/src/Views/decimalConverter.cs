/*
 * Shows a decimal with two decimal places and reads edited text back as cents, so typed digits
 * fill the value from the right.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class decimalConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
           decimal convertedValue = decimal.Parse(value.ToString());
            // N2 adds group separators from the current thread culture, for example 1234.5 becomes
            // "1,234.50" under en-US.
            return convertedValue.ToString("N2");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string onlyDigits = Regex.Replace(value.ToString(), @"\D", "");
            if (onlyDigits.Length <= 0)
                return 0m;

            // Digit strings too long for a long fail to parse and give 0.
            if (!long.TryParse(onlyDigits, out long valueAsDecimal))
                return 0m;

            if (valueAsDecimal <= 0)
                return 0m;

            // For example, "1.234,56" strips to 123456, which returns 1234.56m.
            return valueAsDecimal / 100m;
        }

    }
}
