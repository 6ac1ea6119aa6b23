using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// A 0/1 flag of the tables shown as a switch or check box: 1 is true, and true goes back as
    /// 1, false as 0.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool b)
                return b;
            return value is int i && i == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool marcado = value is bool b && b;
            if (targetType == typeof(bool))
                return marcado;
            return marcado ? 1 : 0;
        }
    }
}
