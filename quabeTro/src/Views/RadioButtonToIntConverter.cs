using System;
using System.Globalization;
using Xamarin.Forms;

namespace quabeTro.Views
{
    public class RadioButtonToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 throws on non-numeric text; a null parameter or value becomes 0.
            var intParameter = System.Convert.ToInt32(parameter);
            var intValue = System.Convert.ToInt32(value);
            // True only for the button whose parameter equals the bound value.
            return intParameter == intValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var intParameter = System.Convert.ToInt32(parameter);
            // The checked button gives its parameter; an unchecked one leaves the value to the
            // button checked in its place.
            if (System.Convert.ToBoolean(value))
                  return intParameter;
            return Binding.DoNothing;
        }
    }
}
