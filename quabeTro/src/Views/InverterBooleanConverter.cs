using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    /// <summary>
    /// The opposite of a bool, e.g. IsEnabled="{Binding IsBusy, Converter=...}" turns a button
    /// off while the screen is busy.
    /// </summary>
    public class InverterBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
