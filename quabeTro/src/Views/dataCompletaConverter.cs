/*
 * Turns a DateTime into dd/MM/yyyy HH:mm text for binding and parses that same text back; other
 * values pass through as their ToString.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// Data e hora, dd/MM/yyyy HH:mm (a hora de entrada no pátio).
    /// </summary>
    public class dataCompletaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime data)
                return data.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DateTime.TryParseExact(value?.ToString(), "dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data))
                return data;
            // Text that does not match the exact pattern, including null or empty text, yields
            // DateTime.MinValue rather than an error.
            return DateTime.MinValue;
        }
    }
}
