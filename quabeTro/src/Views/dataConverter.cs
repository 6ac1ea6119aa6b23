using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// A date shown as dd/MM/yyyy; typed text in that form goes back as the date.
    /// </summary>
    public class dataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime data)
                return data.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (DateTime.TryParseExact(value?.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime data))
                return data;
            return DateTime.MinValue;
        }
    }
}
