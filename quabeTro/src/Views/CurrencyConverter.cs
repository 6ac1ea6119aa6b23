/*
 * Shows a decimal as a currency string and reads edited text back as cents, so the digits the user
 * types fill the value from the right.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal convertedValue = decimal.Parse(value.ToString());
            // This formats with the current thread culture, not with the culture argument.
            return convertedValue.ToString("C");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string onlyDigits = Regex.Replace(value.ToString(), @"\D", "");
            if (onlyDigits.Length <= 0)
                return 0m;

            // Digit strings too long for a long fail to parse and reset the value to 0.
            if (!long.TryParse(onlyDigits, out long valueAsDecimal))
                return 0m;

            if (valueAsDecimal <= 0)
                return 0m;

            // For example, "12,34" strips to 1234, which returns 12.34m.
            return valueAsDecimal / 100m;
        }

    }
}
